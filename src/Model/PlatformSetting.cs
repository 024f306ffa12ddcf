namespace Restore.Model
{
  /// <summary>
  /// Platform Setting.
  /// </summary>
  public class PlatformSetting
  {
    /// <summary>
    /// Locale ( "en", "ko" )
    /// </summary>
    public string Locale { get; set; }
  }
}
