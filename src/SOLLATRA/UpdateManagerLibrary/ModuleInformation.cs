using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;

namespace SOLLATRA.UpdateManagerLibrary
{
    /// <summary>
    /// モジュール情報。One entry of an update listing with the state of its download, saved as
    /// module.xml in its own folder.
    /// </summary>
    public class ModuleInformation : IDisposable
    {
        private const string MODULE_FILE_NAME = "module.xml";
        private const string SOFTWARE = "software";
        private const string FIRMWARE = "firmware";

        private string _type = string.Empty;
        private string _managementType = string.Empty;
        private string _uri = string.Empty;
        private long _size;
        private Downloader _downloader;
        private Process _process;
        private bool _disposed;
        private string _dirPath = string.Empty;

        private StatusChangedEventHandler _statusChanged;
        private InProgressEventHandler _inProgress;
        private readonly object _saveLock = new object();

        /// <summary>
        /// A handler already subscribed is not added twice, since a download that already runs
        /// is not started again.
        /// </summary>
        public event StatusChangedEventHandler StatusChanged
        {
            add { _statusChanged -= value; _statusChanged += value; }
            remove { _statusChanged -= value; }
        }

        public event InProgressEventHandler InProgress
        {
            add { _inProgress -= value; _inProgress += value; }
            remove { _inProgress -= value; }
        }

        public event UpdateBeginEventHandler UpdateBegin;
        public event UpdateEndEventHandler UpdateEnd;

        public string Hash { get; private set; }
        public ModuleStatus Status { get; private set; }
        public int Progress { get; private set; }
        public string PackageName { get; private set; }
        public string ModuleName { get; private set; }
        public string ModuleVersionString { get; private set; }
        public string DeviceType { get; private set; }
        public bool IsDCP { get; private set; }
        public bool IsExecuting { get; private set; }

        /// <summary>
        /// The module's folder, set when it is saved or loaded.
        /// </summary>
        public string DirPath
        {
            get { return _dirPath; }
            private set { _dirPath = value; }
        }

        public ulong ModuleVersion
        {
            get { return VersionStringToInt(ModuleVersionString); }
        }

        public bool IsSoftwareUpdata
        {
            get { return _type == SOFTWARE; }
        }

        public bool IsFirmwareUpdata
        {
            get { return _type == FIRMWARE; }
        }

        /// <summary>
        /// The downloaded file, named as the last segment of its URI.
        /// </summary>
        private string FilePath
        {
            get { return Path.Combine(DirPath, Path.GetFileName(new Uri(_uri).LocalPath)); }
        }

        /// <summary>
        /// 実行可能なPEであるか
        /// </summary>
        public bool IsExecutable
        {
            get { return DirPath.Length > 0 && File.Exists(FilePath) && Path.GetExtension(FilePath).Equals(".exe", StringComparison.OrdinalIgnoreCase); }
        }

        private ModuleInformation(XmlElement element)
        {
            PackageName = GetText(element, "packageName");
            ModuleName = GetText(element, "moduleName");
            _managementType = GetText(element, "managementType");
            ModuleVersionString = GetText(element, "version");
            _type = GetText(element, "type").ToLower();
            DeviceType = GetText(element, "deviceType");
            IsDCP = GetText(element, "dcp").ToLower() == "true";
            _uri = GetText(element, "uri");
            _size = long.Parse(GetText(element, "size"));
            Hash = GetText(element, "hash").ToUpper();
            string status = GetText(element, "status");
            Status = status.Length == 0 ? ModuleStatus.None : (ModuleStatus)Enum.Parse(typeof(ModuleStatus), status);
        }

        private static string GetText(XmlElement element, string name)
        {
            XmlNode node = element.SelectSingleNode(name);
            return node == null ? string.Empty : node.InnerText.Trim();
        }

        /// <summary>
        /// The module saved in that folder; null for a folder that holds none.
        /// </summary>
        public static ModuleInformation Load(string dir)
        {
            string path = Path.Combine(dir, MODULE_FILE_NAME);
            if (!File.Exists(path))
            {
                return null;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            ModuleInformation info = new ModuleInformation(xmlDoc.DocumentElement);
            info.DirPath = dir;
            return info;
        }

        /// <summary>
        /// The listing's modules of that package and module name, and of that management type
        /// where one is given. ignoreCase: names and type are compared without regard to case.
        /// </summary>
        public static List<ModuleInformation> CreateList(XmlDocument xmlDoc, string packageName, string moduleName, string managementType, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            List<ModuleInformation> list = new List<ModuleInformation>();
            foreach (XmlElement element in xmlDoc.SelectNodes("/updates/module"))
            {
                ModuleInformation info = new ModuleInformation(element);
                if (string.Equals(info.PackageName, packageName, comparison)
                    && string.Equals(info.ModuleName, moduleName, comparison)
                    && (string.IsNullOrEmpty(managementType) || string.Equals(info._managementType, managementType, comparison)))
                {
                    list.Add(info);
                }
            }
            return list;
        }

        /// <summary>
        /// Up to four dotted numeric parts, 16 bits each, so that each part compares as a number:
        /// 1.5 &lt; 1.10. A part that is not a number counts as 0.
        /// </summary>
        public static ulong VersionStringToInt(string version)
        {
            string[] parts = (version ?? string.Empty).Split('.');
            ulong value = 0;
            for (int i = 0; i < 4; i++)
            {
                ushort part = 0;
                if (i < parts.Length)
                {
                    ushort.TryParse(parts[i].Trim(), out part);
                }
                value = (value << 16) | part;
            }
            return value;
        }

        /// <summary>
        /// Corrects each saved status against the module's folder: a whole file with the right
        /// digest is Completed, a Completed module without it Failed, one never started Suspended.
        /// </summary>
        public static void NormalizeList(List<ModuleInformation> list)
        {
            foreach (ModuleInformation info in list)
            {
                FileInfo file = new FileInfo(info.FilePath);
                info.Progress = file.Exists && info._size > 0 ? (int)(Math.Min(file.Length, info._size) * 100 / info._size) : 0;
                if (file.Exists && file.Length == info._size && info.IsHashValid())
                {
                    info.Status = ModuleStatus.Completed;
                }
                else if (info.Status == ModuleStatus.Completed)
                {
                    info.Status = ModuleStatus.Failed;
                }
                else if (info.Status == ModuleStatus.None)
                {
                    info.Status = ModuleStatus.Suspended;
                }
            }
        }

        /// <summary>
        /// Saves the listing data and the status as module.xml in that folder.
        /// </summary>
        public void Save(string dir)
        {
            DirPath = dir;
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("module");
            xmlDoc.AppendChild(root);
            string[,] values =
            {
                { "packageName", PackageName }, { "moduleName", ModuleName }, { "managementType", _managementType },
                { "version", ModuleVersionString }, { "type", _type }, { "deviceType", DeviceType },
                { "dcp", IsDCP ? "true" : "false" }, { "uri", _uri }, { "size", _size.ToString() },
                { "hash", Hash }, { "status", Status.ToString() },
            };
            for (int i = 0; i < values.GetLength(0); i++)
            {
                root.AppendChild(xmlDoc.CreateElement(values[i, 0])).InnerText = values[i, 1];
            }
            // The downloader's thread saves on each status change too.
            lock (_saveLock)
            {
                xmlDoc.Save(Path.Combine(dir, MODULE_FILE_NAME));
            }
        }

        /// <summary>
        /// Downloads the file into the module's folder, carrying on from what is already there. A
        /// download that already runs goes on, and the new downloader is dropped.
        /// </summary>
        public void BeginDownload(Downloader downloader)
        {
            if (_downloader != null)
            {
                downloader.Dispose();
                return;
            }
            _downloader = downloader;
            downloader.URI = _uri;
            downloader.Path = FilePath;
            downloader.DownloaderStatusChanged += Downloader_StatusChanged;
            downloader.DownloaderInProgress += Downloader_InProgress;
            downloader.BeginDownload();
        }

        /// <summary>
        /// Stops the download; the module ends Suspended.
        /// </summary>
        public void BeginSuspend()
        {
            Downloader downloader = _downloader;
            if (downloader != null)
            {
                downloader.Cancel();
            }
        }

        /// <summary>
        /// Clears the download, so that the next one starts over.
        /// </summary>
        public void Reset()
        {
            if (DirPath.Length > 0 && File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            Progress = 0;
            Status = ModuleStatus.None;
        }

        /// <summary>
        /// Starts the downloaded file with the locale id, and the restart switch where given, as
        /// its arguments; UpdateEnd follows with its exit code.
        /// </summary>
        public void ExecuteForDownloadManager(string requestAppPath, string restartSwitch, string localeId)
        {
            string arguments = string.IsNullOrEmpty(restartSwitch) ? localeId : localeId + " " + restartSwitch;
            ProcessStartInfo startInfo = new ProcessStartInfo(Path.GetFullPath(FilePath), arguments);
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = DirPath;
            _process = Process.Start(startInfo);
            IsExecuting = true;

            if (UpdateBegin != null)
            {
                UpdateBegin(this, requestAppPath);
            }

            Thread waiter = new Thread(new ParameterizedThreadStart(WaitForUpdateEnd));
            waiter.IsBackground = true;
            waiter.Start(new object[] { _process, requestAppPath });
        }

        /// <summary>
        /// Waits for the process that was started, then raises UpdateEnd with its exit code.
        /// </summary>
        private void WaitForUpdateEnd(object state)
        {
            Process process = (Process)((object[])state)[0];
            string requestAppPath = (string)((object[])state)[1];
            process.WaitForExit();
            IsExecuting = false;
            if (UpdateEnd != null)
            {
                UpdateEnd(this, requestAppPath, process.ExitCode);
            }
        }

        /// <summary>
        /// Waits for the started file to end; -1 waits without limit.
        /// </summary>
        public bool WaitForEndOfExecute(int milliseconds)
        {
            return _process == null || _process.WaitForExit(milliseconds);
        }

        /// <summary>
        /// Stops a running download without saving a new status, so that a download cut off by
        /// the end of the program is resumed at the next start.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
            BeginSuspend();
        }

        public override string ToString()
        {
            return string.Format("Hash={0}, PackageName={1}, ModuleName={2}, Version={3}, Type={4}, Status={5}, Progress={6}, DirPath={7}",
                Hash, PackageName, ModuleName, ModuleVersionString, _type, Status, Progress, DirPath);
        }

        private bool IsHashValid()
        {
            using (SHA256 sha256 = SHA256.Create())
            using (FileStream stream = File.OpenRead(FilePath))
            {
                StringBuilder hash = new StringBuilder();
                foreach (byte b in sha256.ComputeHash(stream))
                {
                    hash.Append(b.ToString("X2"));
                }
                return hash.ToString() == Hash;
            }
        }

        private void Downloader_StatusChanged(Downloader sender, DownloaderStatus status, int failCount, bool end)
        {
            if (_disposed)
            {
                return;
            }
            switch (status)
            {
                case DownloaderStatus.Downloading:
                    Status = ModuleStatus.Downloading;
                    break;
                case DownloaderStatus.Finished:
                    Status = IsHashValid() ? ModuleStatus.Completed : ModuleStatus.Failed;
                    Progress = Status == ModuleStatus.Completed ? 100 : Progress;
                    break;
                case DownloaderStatus.HashError:
                case DownloaderStatus.Failed:
                    Status = ModuleStatus.Failed;
                    break;
                case DownloaderStatus.Canceled:
                    Status = ModuleStatus.Suspended;
                    break;
                default:
                    return;
            }
            if (end)
            {
                _downloader = null;
            }
            Save(DirPath);

            StatusChangedEventHandler statusChanged = _statusChanged;
            if (statusChanged != null)
            {
                statusChanged(this, Status, failCount, end);
            }
        }

        private void Downloader_InProgress(Downloader sender, long curSize, long totalSize)
        {
            long size = totalSize > 0 ? totalSize : _size;
            int progress = size > 0 ? (int)(curSize * 100 / size) : 0;
            // Only a change of the percentage is reported.
            if (progress != Progress && !_disposed)
            {
                Progress = progress;
                InProgressEventHandler inProgress = _inProgress;
                if (inProgress != null)
                {
                    inProgress(this, progress, curSize, totalSize);
                }
            }
        }
    }
}
