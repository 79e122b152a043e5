/*
 * Reads the shipped XML settings and language files from the repository's install folder and
 * checks them against what the program expects. RepositoryPath finds that folder by walking up
 * from the test binaries, and Deserialize turns a file into a model type. One test checks that
 * each role has its target-list folders and that those folders hold well-formed CSV lines. The
 * other checks that every localization key named in the view model's source has a complete
 * dictionary entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using BackupTool.Model;
using Xunit;

namespace BackupTool.Tests
{
    /// <summary>
    /// The files under install/ as the dialog reads them at start and when a file type is checked.
    /// </summary>
    public class InstallFilesTests
    {
        /// <summary>
        /// Climbs parent directories from the test output folder and stops only at one that
        /// contains install. Backslashes in the relative path become the platform separator, so the
        /// Windows-style paths used here also resolve on Unix.
        /// </summary>
        internal static string RepositoryPath(string relativePath)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "install")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, relativePath.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Deserializes the whole file as T with XmlSerializer and disposes the stream when it
        /// returns.
        /// </summary>
        static T Deserialize<T>(string relativePath)
        {
            using (var fs = new FileStream(RepositoryPath(relativePath), FileMode.Open))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
        }

        [Fact]
        public void SettingsGiveEachRoleItsTargetListsAndEveryListHoldsTypedLines()
        {
            var setting = Deserialize<BackupToolDomainExtenderSetting>(
                @"install\Bin\Platform\Applications\Plugins\DomainExtenders\BackupDomainExtender\BackupToolDomainExtenderSetting.xml");
            var constants = setting.BackupConstants;
            Assert.Equal("User", constants.UserRole);
            Assert.Equal("Maintenance", constants.MaintenanceRole);

            // Each pair is a role and a file type that must have a folder, so the test requires no
            // User data list.
            var lists = new[]
            {
                new[] { constants.MaintenanceRole, constants.SettingType },
                new[] { constants.MaintenanceRole, constants.DataType },
                new[] { constants.MaintenanceRole, constants.LogType },
                new[] { constants.UserRole, constants.SettingType },
                new[] { constants.UserRole, constants.LogType },
            };
            foreach (var list in lists)
            {
                // Matched as InitializeReading matches them.
                Assert.Contains(setting.TargetFileListFolders.Folder, f =>
                    string.Equals(f.Role, list[0], StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(f.Type, list[1], StringComparison.OrdinalIgnoreCase));
            }

            // Every configured folder must hold at least one CSV file, not only the five folders
            // required above.
            foreach (var folder in setting.TargetFileListFolders.Folder)
            {
                var csvFiles = Directory.GetFiles(RepositoryPath(@"install\" + folder.Path), "*.csv");
                Assert.NotEmpty(csvFiles);
                foreach (var line in csvFiles.SelectMany(File.ReadAllLines))
                {
                    // A line must begin with f or d, then a comma and at least one more character.
                    // For example, f,a.txt passes, while f, and a.txt both fail.
                    Assert.Matches("^[fd],.+$", line);
                }
            }
        }

        [Fact]
        public void LocaleLanguageFileHoldsEveryKeyThatTheViewModelReads()
        {
            // The platform locale chooses the language subfolder that holds the dictionary.
            var platform = Deserialize<PlatformSetting>(@"install\Config\System\Platform\System\Platform\PlatformSetting.xml");
            var dictionary = Deserialize<LocalizeDictionary>(
                @"install\Config\System\Platform\System\Language\" + platform.Locale + @"\BackupDomainExtender.xml");

            var source = File.ReadAllText(RepositoryPath(@"src\ViewModel\BackupDomainExtenderViewModel.cs"));
            // Keys come from the source text, not from reflection. Everything from
            // GetLocalizeValues to the end of the file is scanned for case "Key": labels.
            var body = source.Substring(source.IndexOf("public void GetLocalizeValues()"));
            var keys = Regex.Matches(body, "case \"(\\w+)\":").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The count must be exactly 31, so adding or removing a case label in that method
            // means updating this number.
            Assert.Equal(31, keys.Count);

            foreach (var key in keys)
            {
                // Assert.Single fails if the key is absent or appears more than once in the
                // dictionary.
                var info = Assert.Single(dictionary.LocalizeList, i => i.Key == key);
                Assert.False(string.IsNullOrEmpty(info.Value));
                Assert.False(string.IsNullOrEmpty(info.FontName));
                Assert.True(info.FontSize > 0);
            }
        }
    }
}
