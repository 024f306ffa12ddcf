using System.Xml.Serialization;

namespace Restore.Model
{
  /// <summary>
  /// Stores localization information.
  /// </summary>
  public class LocalizeInfo
  {
    /// <summary>
    /// If there's any wordings needed to be explained for translators, describe comment.
    /// </summary>
    public string Comment { get; set; }
    /// <summary>
    /// Desired font for this wording.
    /// </summary>
    public string FontName { get; set; }
    /// <summary>
    /// Desired font size for this wording.
    /// </summary>
    public int FontSize { get; set; }
    /// <summary>
    ///  Key to get desired local wordings.
    /// </summary>
    public string Key { get; set; }
    /// <summary>
    /// (Optional) To open link about the key.
    /// </summary>
    public string Link { get; set; }
    /// <summary>
    /// Maximum number of wordings.
    /// </summary>
    public int MaxNumber { get; set; }
    /// <summary>
    /// Localized value. Contents.
    /// </summary>
    public string Value { get; set; }
  }

  /// <summary>
  /// Dictionary of your localized text.
  /// </summary>
  public class LocalizeDictionary
  {
    /// <summary>
    /// List of localized information.
    /// </summary>
    public System.Collections.Generic.List<LocalizeInfo> LocalizeList { get; set; }
  }
}
