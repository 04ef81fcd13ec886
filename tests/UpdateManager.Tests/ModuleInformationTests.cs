/*
 * Tests ModuleInformation and Downloader against a local TestServer that serves byte arrays:
 * filtering a listing, digest checks, suspending and resuming with HTTP ranges, retry counting,
 * reloading saved modules and running a package. CreateModule builds each module from a one-entry
 * listing and saves it to a temporary folder. Download subscribes to a module's events, starts one
 * download without retries and blocks until a status flagged as the end arrives, for at most 30
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using SOLLATRA.UpdateManagerLibrary;
using Xunit;

namespace UpdateManager.Tests
{
    public class ModuleInformationTests
    {
        /// <summary>
        /// The package is 200 copies of a 21-byte phrase, 4200 bytes, long enough that a slowed
        /// download can be stopped before its end.
        /// </summary>
        private static readonly byte[] Package = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("update package bytes ", 200)));

        internal static ModuleInformation CreateModule(string uri, string hash)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<updates>" + TestServer.Module("Suite", "Module", "Standalone", "1.0", "software", uri, Package.Length, hash) + "</updates>");
            ModuleInformation info = ModuleInformation.CreateList(xmlDoc, "Suite", "Module", "Standalone", true).Single();
            // Saving gives the module its own folder for module.xml and the package file.
            info.Save(TestServer.TempDir());
            return info;
        }

        /// <summary>
        /// Runs one download of the module and gives the statuses it reported.
        /// </summary>
        private static ModuleStatus[] Download(ModuleInformation info, Action<ModuleInformation> onProgress = null)
        {
            List<ModuleStatus> statuses = new List<ModuleStatus>();
            ManualResetEvent end = new ManualResetEvent(false);
            StatusChangedEventHandler statusChanged = (sender, status, failCount, isEnd) =>
            {
                statuses.Add(status);
                // The flag marks the last status of the download, which releases the wait below.
                if (isEnd)
                {
                    end.Set();
                }
            };
            InProgressEventHandler inProgress = (sender, progress, curSize, totalSize) =>
            {
                if (onProgress != null)
                {
                    onProgress(sender);
                }
            };
            info.StatusChanged += statusChanged;
            info.InProgress += inProgress;
            // With no retries a failure ends the download at once instead of waiting between
            // tries.
            info.BeginDownload(new Downloader { RetryCount = 0 });
            Assert.True(end.WaitOne(30000), "the download did not end");
            // Unsubscribing keeps a later download of the same module from adding to this call's
            // list.
            info.StatusChanged -= statusChanged;
            info.InProgress -= inProgress;
            return statuses.ToArray();
        }

        [Fact]
        public void VersionsCompareByTheirNumericParts()
        {
            // As strings, "1.5" would sort after "1.10"; compared by parts, 5 is less than 10.
            Assert.True(ModuleInformation.VersionStringToInt("1.5") < ModuleInformation.VersionStringToInt("1.10"));
        }

        [Fact]
        public void CreateListKeepsThePackageModuleAndManagementTypeAsked()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<updates>"
                + TestServer.Module("Suite", "Module", "Standalone", "1.0", "software", "http://h/a.exe", 1, "A")
                + TestServer.Module("suite", "module", "Standalone", "1.1", "software", "http://h/b.exe", 1, "B")
                + TestServer.Module("Suite", "Module", "Workgroup", "1.2", "software", "http://h/c.exe", 1, "C")
                + TestServer.Module("Suite", "Other", "Standalone", "1.3", "software", "http://h/d.exe", 1, "D")
                + TestServer.Module("Other", "Module", "Standalone", "1.4", "firmware", "http://h/e.exe", 1, "E")
                + "</updates>");

            // A matches exactly, B differs only in case, C has another management type, D another
            // module and E another package; with false, B is dropped.
            Assert.Equal(new[] { "A", "B" }, ModuleInformation.CreateList(xmlDoc, "Suite", "Module", "Standalone", true).Select(i => i.Hash));
            Assert.Equal(new[] { "A" }, ModuleInformation.CreateList(xmlDoc, "Suite", "Module", "Standalone", false).Select(i => i.Hash));
            // An empty management type lets C through as well.
            Assert.Equal(new[] { "A", "B", "C" }, ModuleInformation.CreateList(xmlDoc, "Suite", "Module", "", true).Select(i => i.Hash));
        }

        [Fact]
        public void DownloadEndsCompletedWhenTheDigestMatchesAndFailedWhenNot()
        {
            using (TestServer server = new TestServer())
            {
                server.Files["/package.exe"] = Package;
                // The digest is given in lower case, so the check must not depend on case.
                ModuleInformation good = CreateModule(server.Prefix + "package.exe", TestServer.Sha256(Package).ToLower());
                Assert.Equal(new[] { ModuleStatus.Downloading, ModuleStatus.Completed }, Download(good));
                Assert.Equal(100, good.Progress);
                Assert.Equal(Package, File.ReadAllBytes(Path.Combine(good.DirPath, "package.exe")));
                // The final status is also written to module.xml.
                Assert.Equal(ModuleStatus.Completed, ModuleInformation.Load(good.DirPath).Status);

                // The digest of other bytes can never match the package, so the download must end
                // Failed.
                ModuleInformation bad = CreateModule(server.Prefix + "package.exe", TestServer.Sha256(new byte[] { 1 }));
                Assert.Equal(ModuleStatus.Failed, Download(bad).Last());
                Assert.Equal(ModuleStatus.Failed, ModuleInformation.Load(bad.DirPath).Status);

                // Retry starts over from an empty file.
                bad.Reset();
                Assert.False(File.Exists(Path.Combine(bad.DirPath, "package.exe")));
            }
        }

        [Fact]
        public void SuspendedDownloadResumesFromTheBytesOnDisk()
        {
            using (TestServer server = new TestServer())
            {
                server.Files["/package.exe"] = Package;
                // Slowing each chunk lets the suspend, asked for at the first progress report,
                // stop the transfer partway.
                server.ChunkDelay = 20;
                ModuleInformation info = CreateModule(server.Prefix + "package.exe", TestServer.Sha256(Package));
                Assert.Equal(ModuleStatus.Suspended, Download(info, module => module.BeginSuspend()).Last());
                Assert.Equal(ModuleStatus.Suspended, ModuleInformation.Load(info.DirPath).Status);
                long onDisk = new FileInfo(Path.Combine(info.DirPath, "package.exe")).Length;
                Assert.InRange(onDisk, 1, Package.Length - 1);

                server.ChunkDelay = 0;
                Assert.Equal(ModuleStatus.Completed, Download(info).Last());
                // The resume asks for the bytes after those on disk: with 1000 bytes kept the
                // header is "bytes=1000-".
                Assert.Equal("bytes=" + onDisk + "-", server.Ranges.Last());
                Assert.Equal(Package, File.ReadAllBytes(Path.Combine(info.DirPath, "package.exe")));
            }
        }

        [Fact]
        public void AServerThatIgnoresTheRangeStartsTheFileOver()
        {
            using (TestServer server = new TestServer())
            {
                server.Files["/package.exe"] = Package;
                // The server then sends the whole file whatever range is asked.
                server.HonourRange = false;
                ModuleInformation info = CreateModule(server.Prefix + "package.exe", TestServer.Sha256(Package));
                // The stale file is 11 bytes, hence the range "bytes=11-" below; Completed shows
                // the file was rewritten from the start rather than appended to, or the digest
                // would not match.
                File.WriteAllText(Path.Combine(info.DirPath, "package.exe"), "stale bytes");
                Assert.Equal(ModuleStatus.Completed, Download(info).Last());
                Assert.Equal("bytes=11-", server.Ranges.Single());
            }
        }

        [Fact]
        public void RefusedConnectionIsTriedRetryCountTimesMoreThenFails()
        {
            List<int> failures = new List<int>();
            DownloaderStatus last = DownloaderStatus.Idle;
            using (Downloader downloader = new Downloader())
            {
                // Nothing listens on a free port, so each connection is refused.
                downloader.URI = string.Format("http://127.0.0.1:{0}/listing.xml", TestServer.FreePort());
                downloader.Path = Path.Combine(TestServer.TempDir(), "listing.xml");
                // One try plus two retries gives three failures, numbered 1, 2 and 3.
                downloader.RetryCount = 2;
                downloader.RetryDelay = 10;
                downloader.DownloaderError += (sender, failCount, ex) => failures.Add(failCount);
                downloader.DownloaderStatusChanged += (sender, status, failCount, end) => last = status;
                downloader.BeginDownload();
                // Join blocks until the download has ended, so the lists are complete.
                downloader.Join();
                Assert.Equal(new[] { 1, 2, 3 }, failures);
                Assert.Equal(DownloaderStatus.Failed, last);
                Assert.Equal(WebExceptionStatus.ConnectFailure, downloader.DownloadExceptionStatus);
            }
        }

        [Fact]
        public void SavedModulesLoadAndTheirStatusesAreNormalised()
        {
            // A folder without a saved module loads as null.
            Assert.Null(ModuleInformation.Load(TestServer.TempDir()));

            string hash = TestServer.Sha256(Package);
            ModuleInformation whole = CreateModule("http://h/package.exe", hash);
            File.WriteAllBytes(Path.Combine(whole.DirPath, "package.exe"), Package);
            ModuleInformation missing = CreateModule("http://h/package.exe", hash);
            ModuleInformation partial = CreateModule("http://h/package.exe", hash);
            // The three modules differ only in what is on disk: the whole package, no file, or the
            // first half.
            File.WriteAllBytes(Path.Combine(partial.DirPath, "package.exe"), Package.Take(Package.Length / 2).ToArray());
            List<ModuleInformation> list = new List<ModuleInformation>();
            foreach (ModuleInformation info in new[] { whole, missing, partial })
            {
                // The whole and missing modules claim Completed, the partial one None.
                File.WriteAllText(Path.Combine(info.DirPath, "module.xml"),
                    File.ReadAllText(Path.Combine(info.DirPath, "module.xml")).Replace("<status>None</status>", "<status>" + (info == partial ? "None" : "Completed") + "</status>"));
                list.Add(ModuleInformation.Load(info.DirPath));
            }
            Assert.Equal(ModuleStatus.Completed, list[0].Status);
            Assert.Equal("Suite", list[0].PackageName);
            Assert.Equal(hash, list[0].Hash);

            // Statuses follow the disk: whole stays Completed at 100, missing becomes Failed at 0,
            // and half of 4200 bytes becomes Suspended at 50.
            ModuleInformation.NormalizeList(list);
            Assert.Equal(new[] { ModuleStatus.Completed, ModuleStatus.Failed, ModuleStatus.Suspended }, list.Select(i => i.Status).ToArray());
            Assert.Equal(new[] { 100, 0, 50 }, list.Select(i => i.Progress));
        }

        [Fact]
        public void ExecuteHandsTheExitCodeOfThePackageToUpdateEnd()
        {
            // The digest is never checked here, since nothing is downloaded.
            ModuleInformation info = CreateModule("http://h/package.sh", "A");
            string script = Path.Combine(info.DirPath, "package.sh");
            File.WriteAllText(script, "#!/bin/sh\nexit 3\n");
            // The script must be executable for the module to start it.
            Process.Start("chmod", "+x " + script).WaitForExit();

            int exitCode = -1;
            string begun = null;
            ManualResetEvent end = new ManualResetEvent(false);
            info.UpdateBegin += (sender, restartPath) => begun = restartPath;
            info.UpdateEnd += (sender, restartPath, code) =>
            {
                exitCode = code;
                end.Set();
            };
            info.ExecuteForDownloadManager("/opt/app", string.Empty, "1033");
            // UpdateBegin has run with the restart path before the call returns.
            Assert.Equal("/opt/app", begun);
            Assert.True(end.WaitOne(30000));
            Assert.Equal(3, exitCode);
            // Once UpdateEnd has been raised, the wait returns true at once and the module no
            // longer counts as executing.
            Assert.True(info.WaitForEndOfExecute(0));
            Assert.False(info.IsExecuting);
        }
    }
}
