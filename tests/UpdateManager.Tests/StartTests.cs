using System;
using System.IO;
using System.Text;
using System.Threading;
using SOLLATRA.UpdateManagerLibrary;
using Xunit;

namespace UpdateManager.Tests
{
    public class StartTests
    {
        private static readonly string OutputDir = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);

        private static void InFolder(string dir, Action action)
        {
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                action();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void StartDownloadsTheModuleOfTheIniRunsItAndCloses()
        {
            byte[] package = File.ReadAllBytes(Path.Combine(OutputDir, "SampleSoftware.exe"));
            string hash = TestServer.Sha256(package);
            string moduleDir = Path.Combine(UpdateManagerCommon.SoftwareUpdataBasePath, hash);
            if (Directory.Exists(moduleDir))
            {
                Directory.Delete(moduleDir, true);
            }
            using (TestServer server = new TestServer())
            {
                server.Files["/Softwares/Package.exe"] = package;
                server.Files["/Softwares/software_update.xml"] = Encoding.UTF8.GetBytes("<updates>"
                    + TestServer.Module("Test Suite", "Test Module", "Standalone", "2.1", "software", server.Prefix + "Softwares/Package.exe", package.Length, hash)
                    + "</updates>");
                string dir = TestServer.TempDir();
                File.WriteAllText(Path.Combine(dir, "DownloadManager.ini"),
                    "[DownloadManagerOption]\r\nPackageName=Test Suite\r\nModuleName=Test Module\r\nInstallMode=Standalone\r\nVersion=2.1\r\n");
                File.WriteAllText(Path.Combine(dir, "olservice.dat"), "<services><sollatra_service_info><software_update_info><url>"
                    + server.Prefix + "Softwares/software_update.xml</url></software_update_info></sollatra_service_info></services>");

                InFolder(dir, () =>
                {
                    Thread program = new Thread(() => typeof(UpdateManagerForm).Assembly.EntryPoint.Invoke(null, null));
                    program.SetApartmentState(ApartmentState.STA);
                    program.Start();
                    // A software package closes the program once it has run.
                    Assert.True(program.Join(60000), "the program did not close");
                });
            }
            Assert.True(UpdateManagerForm.MainForm.IsDisposed);
            Assert.Equal(ModuleStatus.Completed, ModuleInformation.Load(moduleDir).Status);
            Assert.Equal(package, File.ReadAllBytes(Path.Combine(moduleDir, "Package.exe")));
            Directory.Delete(moduleDir, true);
        }

        [Fact]
        public void DownloadManagerIniReadsItsFourValues()
        {
            string dir = TestServer.TempDir();
            File.WriteAllText(Path.Combine(dir, "DownloadManager.ini"),
                "; written by the launching program\r\n[Other]\r\nVersion=9\r\n[downloadmanageroption]\r\n PackageName = Suite A \r\nModuleName=Module B\r\nInstallMode=Workgroup\r\nVersion=3.2.1\r\n");
            DownloadManagerIni ini = null;
            InFolder(dir, () => ini = new DownloadManagerIni());
            Assert.Equal("Suite A", ini.PackageName);
            Assert.Equal("Module B", ini.ModuleName);
            Assert.Equal("Workgroup", ini.InstallMode);
            Assert.Equal("3.2.1", ini.Version);

            InFolder(TestServer.TempDir(), () => ini = new DownloadManagerIni());
            Assert.Equal(string.Empty, ini.Version);
        }

        [Fact]
        public void DefaultLanguageFollowsTheLocaleOfTheEnvironment()
        {
            string lang = Environment.GetEnvironmentVariable("LANG");
            string lcAll = Environment.GetEnvironmentVariable("LC_ALL");
            try
            {
                Environment.SetEnvironmentVariable("LC_ALL", null);
                Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
                Assert.Equal(LanguageDictionary.DEU, LanguageDictionary.GetInstance().GetDefaultLangID());
                Environment.SetEnvironmentVariable("LANG", "cs_CZ.UTF-8");
                Assert.Equal(LanguageDictionary.CSY, LanguageDictionary.GetInstance().GetDefaultLangID());
                Environment.SetEnvironmentVariable("LC_ALL", "ja_JP.UTF-8");
                Assert.Equal(string.Empty, LanguageDictionary.GetInstance().GetDefaultLangID());
            }
            finally
            {
                Environment.SetEnvironmentVariable("LANG", lang);
                Environment.SetEnvironmentVariable("LC_ALL", lcAll);
            }
        }

        [Fact]
        public void ConfigureFileReadsTheServiceUrlsOfOlserviceDat()
        {
            string dir = TestServer.TempDir();
            ConfigureInformation information = null;
            InFolder(dir, () => information = new ConfigureFile().ConfigureInformation);
            Assert.Null(information);

            File.Copy(Path.Combine(OutputDir, "olservice.dat"), Path.Combine(dir, "olservice.dat"));
            InFolder(dir, () => information = new ConfigureFile().ConfigureInformation);
            Assert.Equal("http://updates.example/Softwares/software_update.xml", information.SoftwareUpdateInfoURL);
            Assert.Equal("http://updates.example/Firmwares/firmware_update.xml", information.FirmwareUpdateInfoURL);
        }
    }
}
