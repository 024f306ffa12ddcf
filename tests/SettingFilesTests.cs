/*
 * Checks the settings files in the Install folder against what the restore tool expects. Read
 * deserializes one file with XmlSerializer. The locale test reads the platform setting first,
 * because its locale picks which language dictionary to load. The role test reads the tool setting
 * to find the folders whose CSV file lists it checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Restore.Model;
using Xunit;

namespace Restore.Tests
{
    /// <summary>
    /// The settings files shipped in Install/ (the install root R), read as RestoreModel reads them.
    /// </summary>
    public class SettingFilesTests
    {
        /// <summary>
        /// Climbs four levels up from the test output folder, so this works only while the build
        /// puts the test binaries at that depth.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "Install"));

        private static T Read<T>(string pathUnderRoot)
        {
            // Backslashes become slashes so the Windows-style paths below also open where '/' is
            // the separator.
            using (var file = File.OpenRead(Path.Combine(Root, pathUnderRoot.Replace('\\', '/'))))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(file);
            }
        }

        [Fact]
        public void StartFindsEveryLabelOfTheLocale()
        {
            var platform = Read<PlatformSetting>(@"Config\System\Platform\System\Platform\PlatformSetting.xml");
            var dictionary = Read<LocalizeDictionary>(@"Config\System\Platform\System\Language\" + platform.Locale + @"\RestoreDomainExtender.xml");

            string[] keys = { "Setting", "Data", "RestoreLocation", "Browse", "Study", "RestoreListTitle", "SettingNameHeader",
                "StudyInstanceIDHeader", "PatientNameHeader", "PatientIDHeader", "StudyDateHeader", "StudyTimeHeader",
                "AccessionNoHeader", "ImageCountHeader", "Execute", "Close", "RestoreMessageBoxTitle", "RestoreConfirmationMessage",
                "SelectRecordMessage", "PatientTblXMLNotFound", "RestoreCompletedMessage", "StudyAlreadyExistMessage",
                "SelectAll", "ReleaseAll" };
            foreach (string key in keys)
            {
                // Single fails the test when a key is missing and also when it appears more than
                // once.
                LocalizeInfo info = dictionary.LocalizeList.Single(i => i.Key == key);
                Assert.False(string.IsNullOrEmpty(info.Value), key);
                Assert.False(string.IsNullOrEmpty(info.FontName), key);
                Assert.True(info.FontSize > 0, key);
            }
        }

        [Theory]
        [InlineData("User")]
        [InlineData("Maintenance")]
        public void EachRoleListsTheSettingGroupsWithTheirFileLists(string role)
        {
            var setting = Read<RestoreToolDomainExtenderSetting>(@"Bin\Platform\Applications\Plugins\DomainExtenders\RestoreDomainExtender\RestoreToolDomainExtenderSetting.xml");
            // Folders from every target list entry are merged before filtering by role and type.
            var folders = setting.TargetFileListFolders.SelectMany(t => t.FolderList)
                .Where(f => f.Role == role && f.Type == "SettingFiles").ToList();

            // Sorting ordinally makes the check ignore file order, while a missing or extra group
            // still fails.
            Assert.Equal(new[] { "HOST", "MEDIA", "PRINTER", "RIS-IN", "RIS-OUT" }, folders.Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal));
            foreach (Folder folder in folders)
            {
                // InstallFolder is relative to the working folder R\Bin.
                string path = Path.Combine(Root, "Bin", setting.InstallFolder, folder.Path).Replace('\\', '/');
                // NotEmpty also fails when the folder has no CSV file at all.
                string[] lines = Directory.GetFiles(path, "*.csv").SelectMany(File.ReadLines).ToArray();
                Assert.NotEmpty(lines);
                // Each line must be f or d, a comma, and one non-empty value with no further
                // comma: "f,a.xml" passes, "f,a,b" fails.
                Assert.All(lines, line => Assert.Matches("^[fd],[^,]+$", line));
            }
        }
    }
}
