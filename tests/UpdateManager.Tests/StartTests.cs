/*
 * Runs the update manager end to end: it invokes the program's entry point on an STA thread inside
 * a temp folder that holds its ini and olservice.dat, with a TestServer serving the listing, then
 * checks the module folder and status left behind. Other tests drive TestForm buttons, the tray
 * menu and ModuleListForm directly, reading private fields by reflection. They swap
 * UpdateManagerForm.MainForm and put the previous one back. The current directory, the default web
 * proxy and the locale variables are process-wide, so each test restores them in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SOLLATRA.UpdateManagerLibrary;
using Xunit;

namespace UpdateManager.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Folder of the test assembly, the source of the sample packages, firmware_update.xml and
        /// olservice.dat.
        /// </summary>
        private static readonly string OutputDir = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);

        /// <summary>
        /// Runs action with dir as the current directory and restores the old one even if action
        /// throws; a leaked directory would shift every later relative path.
        /// </summary>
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

        /// <summary>
        /// Serves the package in a listing, writes the launching program's ini and olservice.dat in
        /// a folder, starts the program there and hands its thread to whileRunning. Gives the
        /// module's folder, emptied before the start.
        /// </summary>
        private static string RunProgram(TestServer server, byte[] package, Action<Thread> whileRunning)
        {
            // Module folders are named by the package's SHA-256 in hex, so deleting this one makes
            // each run start with no earlier download or status.
            string hash = TestServer.Sha256(package);
            string moduleDir = Path.Combine(UpdateManagerCommon.SoftwareUpdataBasePath, hash);
            if (Directory.Exists(moduleDir))
            {
                Directory.Delete(moduleDir, true);
            }
            // Files is keyed by request path, so the listing's uri of Prefix + "Package.exe"
            // resolves to this entry.
            server.Files["/Package.exe"] = package;
            // The ini asks for 2.1: the newer 2.2 is taken, the older 2.0 (not served) is not.
            server.Files["/listing.xml"] = Encoding.UTF8.GetBytes("<updates>"
                + TestServer.Module("Test Suite", "Test Module", "Standalone", "2.2", "software", server.Prefix + "Package.exe", package.Length, hash)
                + TestServer.Module("Test Suite", "Test Module", "Standalone", "2.0", "software", server.Prefix + "Old.exe", 1, "00")
                + "</updates>");
            // The ini names the same package, module and install mode as the listing entries, and
            // olservice.dat points the software listing URL at the server.
            string dir = TestServer.TempDir();
            File.WriteAllText(Path.Combine(dir, "DownloadManager.ini"),
                "[DownloadManagerOption]\r\nPackageName=Test Suite\r\nModuleName=Test Module\r\nInstallMode=Standalone\r\nVersion=2.1\r\n");
            File.WriteAllText(Path.Combine(dir, "olservice.dat"), "<services><sollatra_service_info><software_update_info><url>"
                + server.Prefix + "listing.xml</url></software_update_info></sollatra_service_info></services>");

            InFolder(dir, () =>
            {
                // The update manager's own entry point is invoked through reflection with no
                // arguments; STA is required for its Windows Forms.
                Thread program = new Thread(() => typeof(UpdateManagerForm).Assembly.EntryPoint.Invoke(null, null));
                program.SetApartmentState(ApartmentState.STA);
                program.Start();
                // whileRunning is called inside InFolder, so the temp folder stays the current
                // directory until the callback returns.
                whileRunning(program);
            });
            return moduleDir;
        }

        [Fact]
        public void StartDownloadsTheModuleOfTheIniRunsItAndCloses()
        {
            byte[] package = File.ReadAllBytes(Path.Combine(OutputDir, "SampleSoftware.exe"));
            string moduleDir;
            using (TestServer server = new TestServer())
            {
                // A software package closes the program once it has run.
                moduleDir = RunProgram(server, package, program => Assert.True(program.Join(60000), "the program did not close"));
            }
            // Once the program has closed, its MainForm is disposed, the module is Completed and
            // the saved file matches the served bytes.
            Assert.True(UpdateManagerForm.MainForm.IsDisposed);
            Assert.Equal(ModuleStatus.Completed, ModuleInformation.Load(moduleDir).Status);
            Assert.Equal(package, File.ReadAllBytes(Path.Combine(moduleDir, "Package.exe")));
            Directory.Delete(moduleDir, true);
        }

        [Fact]
        public void TrayMenuShowsTheVersionAndExitEndsTheProgramMidDownload()
        {
            byte[] package = File.ReadAllBytes(Path.Combine(OutputDir, "SampleSoftware.exe"));
            HiddenForm previous = UpdateManagerForm.MainForm;
            bool versionShown = false;
            string moduleDir;
            using (TestServer server = new TestServer())
            {
                // A one-second pause after each 256-byte chunk keeps the download running while
                // the menu is used.
                server.ChunkDelay = 1000;
                moduleDir = RunProgram(server, package, program =>
                {
                    // Waits up to 300 × 100 ms = 30 s until the server has recorded at least two
                    // requests.
                    for (int i = 0; i < 300 && server.Ranges.Count < 2; i++)
                    {
                        Thread.Sleep(100);
                    }
                    HiddenForm form = UpdateManagerForm.MainForm;
                    // A new MainForm shows that this start created its own form and not one left
                    // by an earlier test.
                    Assert.NotSame(previous, form);
                    // The menu is clicked on the form's UI thread through Invoke.
                    form.Invoke(new Action(() =>
                    {
                        // The menu field is private. Going by the assertions, item 1 opens the
                        // VersionDialog and item 3 is Exit.
                        ContextMenuStrip menu = (ContextMenuStrip)typeof(HiddenForm).GetField("iconMenuStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        menu.Items[1].PerformClick();
                        versionShown = Application.OpenForms.OfType<VersionDialog>().Single().Visible;
                        menu.Items[3].PerformClick();
                    }));
                    Assert.True(program.Join(30000), "Exit did not end the program");
                });
            }
            Assert.True(versionShown);
            // The download cut off by the exit is resumed at the next start.
            Assert.Equal(ModuleStatus.Downloading, ModuleInformation.Load(moduleDir).Status);
            Directory.Delete(moduleDir, true);
        }

        [Fact]
        public void TestFormChecksTheFirmwareListingThroughTheProxySetting()
        {
            byte[] firmware = File.ReadAllBytes(Path.Combine(OutputDir, "SampleFirmware.exe"));
            string hash = TestServer.Sha256(firmware);
            // DefaultWebProxy is process-wide. It points at the server only during Initialize and
            // is restored in finally.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            using (TestServer server = new TestServer())
            using (UpdateManagerModel model = new UpdateManagerModel())
            {
                server.Files["/Firmwares/firmware_update.xml"] = File.ReadAllBytes(Path.Combine(OutputDir, "firmware_update.xml"));
                server.Files["/Firmwares/SampleFirmware.exe"] = firmware;
                WebRequest.DefaultWebProxy = new WebProxy(server.Prefix);
                try
                {
                    model.Initialize();
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                }
                UpdateManagerForm.Model = model;
                ManualResetEvent end = new ManualResetEvent(false);
                // Only the status change with isEnd set releases the wait below.
                model.StatusChanged += (info, status, failCount, isEnd) =>
                {
                    if (isEnd)
                    {
                        end.Set();
                    }
                };
                using (TestForm form = new TestForm())
                {
                    form.Show();
                    // The button is found by its caption, and the form is disposed before the wait
                    // below begins.
                    form.Controls.OfType<Button>().Single(button => button.Text == "firmware update check").PerformClick();
                }
                Assert.True(end.WaitOne(30000));
                // Modules are looked up by the hash of their file.
                ModuleInformation firmwareModule = model.GetModuleInformation(hash);
                Assert.True(firmwareModule.IsFirmwareUpdata);
                Assert.Equal(ModuleStatus.Completed, firmwareModule.Status);

                // With another module's row selected, the finished firmware's row becomes the only
                // one selected, the row that ExecutePackage runs.
                ModuleInformation other = ModuleInformationTests.CreateModule("http://h/other.exe", "AB");
                HiddenForm previous = UpdateManagerForm.MainForm;
                using (HiddenForm mainForm = new HiddenForm())
                using (ModuleListForm list = new ModuleListForm())
                {
                    UpdateManagerForm.MainForm = mainForm;
                    list.Show();
                    list.Model_StatusChanged(other, ModuleStatus.Failed, 0, false);
                    list.Model_StatusChanged(firmwareModule, ModuleStatus.Completed, 0, false);
                    DataGridView grid = list.Controls.OfType<DataGridView>().Single();
                    Assert.Equal(hash, grid.SelectedRows.Cast<DataGridViewRow>().Single().Tag);
                }
                UpdateManagerForm.MainForm = previous;
                // Removes the firmware module so a later run starts without it.
                model.Delete(hash);
            }
        }

        [Fact]
        public void TestFormSwitchIconStepsTheTrayIconThroughTheStatuses()
        {
            HiddenForm previous = UpdateManagerForm.MainForm;
            using (HiddenForm mainForm = new HiddenForm())
            using (TestForm form = new TestForm())
            {
                UpdateManagerForm.MainForm = mainForm;
                // notifyIcon is private; reflection reads the icon the tray actually shows.
                NotifyIcon notifyIcon = (NotifyIcon)typeof(HiddenForm).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mainForm);
                form.Show();
                Button button = form.Controls.OfType<Button>().Single(control => control.Text == "switch icon");
                IconCollection icons = mainForm.Icons;
                // Each click steps to the next status: pause, success, error, the first animation
                // frame, then no icon at all.
                foreach (Icon expected in new[] { icons.PauseIcon, icons.SuccessIcon, icons.ErrorIcon, icons.AnimIcon[0], null })
                {
                    button.PerformClick();
                    Assert.Same(expected, notifyIcon.Icon);
                }
            }
            UpdateManagerForm.MainForm = previous;
        }

        [Fact]
        public void DefaultLanguageFollowsTheLocaleOfTheEnvironment()
        {
            string lang = Environment.GetEnvironmentVariable("LANG");
            string lcAll = Environment.GetEnvironmentVariable("LC_ALL");
            try
            {
                // LC_ALL is cleared so that LANG alone decides.
                Environment.SetEnvironmentVariable("LC_ALL", null);
                Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
                Assert.Equal(LanguageDictionary.DEU, LanguageDictionary.GetInstance().GetDefaultLangID());
                Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
                // A ja_JP locale gives the empty string and no language id.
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
            // Without olservice.dat in the current directory, ConfigureInformation is null.
            InFolder(dir, () => information = new ConfigureFile().ConfigureInformation);
            Assert.Null(information);

            // The copied olservice.dat supplies the software and firmware listing URLs checked
            // below.
            File.Copy(Path.Combine(OutputDir, "olservice.dat"), Path.Combine(dir, "olservice.dat"));
            InFolder(dir, () => information = new ConfigureFile().ConfigureInformation);
            Assert.Equal("http://updates.example/Softwares/software_update.xml", information.SoftwareUpdateInfoURL);
            Assert.Equal("http://updates.example/Firmwares/firmware_update.xml", information.FirmwareUpdateInfoURL);
        }
    }
}
