using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace UpdateManager
{
    /// <summary>
    /// アプリケーション終了通知のレシーバー。Another program sends the notification by writing
    /// the file UpdateManager.exit in the temporary folder (touch /tmp/UpdateManager.exit).
    /// </summary>
    public class ExitReceiver
    {
        public const string NOTIFICATION_FILE_NAME = "UpdateManager.exit";

        private readonly FileSystemWatcher _watcher;
        private readonly SynchronizationContext _context;

        /// <summary>
        /// Raised on the thread that made the receiver.
        /// </summary>
        public event EventHandler ReceiveExit;

        public ExitReceiver()
        {
            _context = SynchronizationContext.Current ?? new SynchronizationContext();
            _watcher = new FileSystemWatcher(Path.GetTempPath(), NOTIFICATION_FILE_NAME);
            _watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
            _watcher.Created += new FileSystemEventHandler(Watcher_Notified);
            _watcher.Changed += new FileSystemEventHandler(Watcher_Notified);
            _watcher.EnableRaisingEvents = true;
            // The receiver stops when the program's message loop ends.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }

        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            _watcher.Dispose();
        }

        private void Watcher_Notified(object sender, FileSystemEventArgs e)
        {
            _context.Post(new SendOrPostCallback(RaiseReceiveExit), null);
        }

        private void RaiseReceiveExit(object state)
        {
            EventHandler handler = ReceiveExit;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
