/*
 * Checks three behaviours: the logger's level threshold and line format, the remoting server's
 * lease lifetime with its rule of one holder per id, and the exit receiver's reaction to a
 * notification file. The lease test shortens the process-wide lease settings only while the first
 * server starts. It restores them in a finally block, so the later starts run under the defaults.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using SOLLATRA.SOLLATRALogger;
using SOLLATRA.UpdateManagerLibrary;
using Xunit;

namespace UpdateManager.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Stub whose members return true or do nothing. Deriving from MarshalByRefObject gives it
        /// the remoting lease that the lease test reads.
        /// </summary>
        private class Server : MarshalByRefObject, IUpdateManager
        {
            public bool CheckUpdate(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, bool showConfirm, bool autoCheck) { return true; }
            public bool Execute(string updataPath, string requestAppPath, string sollatraRestartSwitch) { return true; }
            public void RequestToDownloadLatestFirmware(string serverUri) { }
            public void RequestToUpdateFirmware(string deviceName, string serialNumber) { }
        }

        [Fact]
        public void LoggerWritesOnlyLinesAtOrAboveItsThreshold()
        {
            string path = Path.Combine(TestServer.TempDir(), "log", "test.log");
            // With the LevelWarn threshold, the Info call below is dropped and the Error and Warn
            // calls are written.
            SollatraLog log = new SollatraLog(path, LevelType.LevelWarn);
            log.Info("Model", "Check", "below the threshold");
            log.Error("Model", "Check", "count: {0}", 3);
            log.Warn("Model", "Check", "failed", new InvalidOperationException("cause"));
            // Splitting on NewLine with empty entries removed gives the Error line, the Warn line
            // and then the exception text on its own line, checked in that order.
            string[] lines = File.ReadAllText(path).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.DoesNotContain("below the threshold", File.ReadAllText(path));
            Assert.EndsWith("ERROR Model.Check: count: 3", lines[0]);
            // Two spaces follow WARN, so the level name is padded to the width of ERROR.
            Assert.EndsWith("WARN  Model.Check: failed", lines[1]);
            Assert.StartsWith("System.InvalidOperationException: cause", lines[2]);
        }

        [Fact]
        public void ServerOutlivesItsLeaseAndCannotStartWhileAnotherHoldsItsId()
        {
            // Lease settings are process-wide, so the originals are saved here for the finally
            // block.
            TimeSpan leaseTime = LifetimeServices.LeaseTime;
            TimeSpan pollTime = LifetimeServices.LeaseManagerPollTime;
            Server first = new Server();
            try
            {
                // A lease of one second instead of the default five minutes.
                LifetimeServices.LeaseTime = TimeSpan.FromSeconds(1);
                // Polling every 100 ms would notice an expiry well inside the two-second sleep.
                LifetimeServices.LeaseManagerPollTime = TimeSpan.FromMilliseconds(100);
                Assert.True(UpdateManagerCommon.InitializeServer(first, "Test"));
                ILease lease = (ILease)RemotingServices.GetLifetimeService(first);
                Thread.Sleep(2000);
                // After twice its lease length the server's lease has still not expired.
                Assert.NotEqual(LeaseState.Expired, lease.CurrentState);
            }
            finally
            {
                LifetimeServices.LeaseTime = leaseTime;
                LifetimeServices.LeaseManagerPollTime = pollTime;
            }
            // A second server under the id "Test" is refused while the first holds it; once the
            // first is uninitialized, a new one takes the id.
            Assert.False(UpdateManagerCommon.InitializeServer(new Server(), "Test"));
            UpdateManagerCommon.UninitializeServer(first);

            Server next = new Server();
            Assert.True(UpdateManagerCommon.InitializeServer(next, "Test"));
            UpdateManagerCommon.UninitializeServer(next);
        }

        [Fact]
        public void ExitReceiverRaisesReceiveExitOnANotification()
        {
            ManualResetEvent received = new ManualResetEvent(false);
            ExitReceiver receiver = new ExitReceiver();
            receiver.ReceiveExit += (sender, e) => received.Set();
            // The pause lets the receiver get going before the notification file is written.
            Thread.Sleep(500);
            File.WriteAllText(Path.Combine(Path.GetTempPath(), ExitReceiver.NOTIFICATION_FILE_NAME), string.Empty);
            Assert.True(received.WaitOne(10000));
        }
    }
}
