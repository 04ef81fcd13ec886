/*
 * xUnit tests of the model, the settings file, the glossary and the download error dialog. The
 * model tests work in the real shared folders, so each one puts back what it changes or filters
 * out what it did not make.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SOLLATRA.GUIResourceLib;
using SOLLATRA.UpdateManagerLibrary;
using Xunit;

namespace UpdateManager.Tests
{
    public class ModelTests
    {
        [Fact]
        public void RestoreReportsASavedModuleAndDeleteRemovesIt()
        {
            byte[] package = Encoding.ASCII.GetBytes("saved package");
            string hash = TestServer.Sha256(package);
            // The module folder is named by the package digest under the software path, the layout
            // the model reads back when it restores.
            string dir = Path.Combine(UpdateManagerCommon.SoftwareUpdataBasePath, hash);
            Directory.CreateDirectory(dir);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<updates>" + TestServer.Module("Suite", "Module", "", "1.0", "software", "http://h/saved.exe", package.Length, hash) + "</updates>");
            // The module is saved before the package file exists.
            ModuleInformation.CreateList(xmlDoc, "Suite", "Module", "", true)[0].Save(dir);
            // Writing the whole package afterwards leaves a file whose size matches the listing.
            File.WriteAllBytes(Path.Combine(dir, "saved.exe"), package);

            using (UpdateManagerModel model = new UpdateManagerModel())
            {
                Assert.True(model.Initialize());
                List<ModuleStatus> reported = new List<ModuleStatus>();
                model.StatusChanged += (info, status, failCount, end) =>
                {
                    // Other modules saved in the shared folder are reported too, so only this one
                    // is counted.
                    if (info.Hash == hash)
                    {
                        reported.Add(status);
                    }
                };
                model.Restore();
                // Saved before its download began, it is whole on disk, so it is reported Completed.
                Assert.Equal(new[] { ModuleStatus.Completed }, reported.ToArray());

                string deleted = null;
                model.ModuleDeleted += deletedHash => deleted = deletedHash;
                // The lower-case form is passed while the lookup below uses the form the module
                // was saved with, so both must reach the same module.
                model.Delete(hash.ToLower());
                Assert.Equal(hash.ToLower(), deleted);
                Assert.Null(model.GetModuleInformation(hash));
                Assert.False(Directory.Exists(dir));
            }
        }

        [Fact]
        public void OptionsAreSavedAndReadAtTheNextStart()
        {
            // The options persist in the shared settings, so their values from before the test are
            // put back at the end.
            int[] original;
            using (UpdateManagerModel model = new UpdateManagerModel())
            {
                model.Initialize();
                original = new[] { model.MaximumRetries, model.RetryDelay, model.RequestTimeout };
                model.SetOptions(7, 2, 9);
            }
            using (UpdateManagerModel model = new UpdateManagerModel())
            {
                // A second model reading 7, 2 and 9 shows that SetOptions stored them where
                // Initialize reads them.
                model.Initialize();
                Assert.Equal(new[] { 7, 2, 9 }, new[] { model.MaximumRetries, model.RetryDelay, model.RequestTimeout });
                model.SetOptions(original[0], original[1], original[2]);
            }

            // A value that settings.xml lacks keeps its default.
            string path = Path.Combine(TestServer.TempDir(), "settings.xml");
            File.WriteAllText(path, "<settings><RetryDelay>8</RetryDelay></settings>");
            UpdateManagerSettings settings = new UpdateManagerSettings();
            settings.Load(path);
            Assert.Equal(new[] { 3, 8, 30 }, new[] { settings.MaximumRetries, settings.RetryDelay, settings.RequestTimeout });
        }

        [Fact]
        public void GlossaryLoadsEnglishForALanguageWithoutItsFile()
        {
            foreach (string language in new[] { LanguageDictionary.ENU, LanguageDictionary.DEU })
            {
                Glossary.Initialize("updmgr", language);
                Assert.Equal("OK", Glossary.GetString(20001));
            }
            // A glossary name with no file yields empty strings; the English glossary is reloaded
            // after, since Glossary is static and later tests depend on it.
            Glossary.Initialize("missing", LanguageDictionary.ENU);
            Assert.Equal(string.Empty, Glossary.GetString(20001));
            Glossary.Initialize("updmgr", LanguageDictionary.ENU);
        }

        [Fact]
        public void DownloadErrorDialogShowsTheMessageOfItsStatus()
        {
            Glossary.Initialize("updmgr", LanguageDictionary.ENU);
            // Each entry covers one branch of the dialog's switch, with ProtocolError standing for
            // the default.
            Dictionary<WebExceptionStatus, int> messages = new Dictionary<WebExceptionStatus, int>
            {
                { WebExceptionStatus.Success, 20009 },
                { WebExceptionStatus.NameResolutionFailure, 20010 },
                { WebExceptionStatus.ConnectFailure, 20012 },
                { WebExceptionStatus.Timeout, 20013 },
                { WebExceptionStatus.ProtocolError, 20032 },
            };
            foreach (KeyValuePair<WebExceptionStatus, int> message in messages)
            {
                using (DownloadErrorDialog dialog = new DownloadErrorDialog(message.Key))
                {
                    // Checking that the text is not empty keeps the test from passing with both
                    // sides empty when the glossary is missing.
                    Assert.NotEmpty(Glossary.GetString(message.Value));
                    Assert.Equal(Glossary.GetString(message.Value), dialog.Controls.OfType<Label>().Single().Text);
                }
            }
        }
    }
}
