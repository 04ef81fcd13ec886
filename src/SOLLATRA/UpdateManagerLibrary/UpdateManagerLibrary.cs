/*
 * Delegates and enumerations for downloading and updating. One set of callbacks reports a
 * Downloader's errors, size progress and status. A parallel set reports the same for a
 * ModuleInformation, plus the begin and end of an update. IUpdateManager groups update checks,
 * update execution and firmware requests.
 */
using System;

namespace SOLLATRA.UpdateManagerLibrary
{
    public delegate void DownloaderErrorEventHandler(Downloader sender, int failCount, Exception ex);

    /// <summary>
    /// The sizes are long, so values above int.MaxValue fit.
    /// </summary>
    public delegate void DownloaderInProgressEventHandler(Downloader sender, long curSize, long totalSize);

    /// <summary>
    /// Idle is 0, so an unassigned field of this type reads as Idle.
    /// </summary>
    public enum DownloaderStatus
    {
        Idle = 0,
        Downloading = 1,
        Finished = 2,
        Canceled = 3,
        Failed = 4,
        HashError = 5,
    }

    public delegate void DownloaderStatusChangedEventHandler(Downloader sender, DownloaderStatus status, int failCount, bool end);

    public interface IUpdateManager
    {
        bool CheckUpdate(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, bool showConfirm, bool autoCheck);
        bool Execute(string updataPath, string requestAppPath, string sollatraRestartSwitch);
        void RequestToDownloadLatestFirmware(string serverUri);
        void RequestToUpdateFirmware(string deviceName, string serialNumber);
    }

    /// <summary>
    /// Unlike the Downloader version, this passes an int progress alongside the raw sizes.
    /// </summary>
    public delegate void InProgressEventHandler(ModuleInformation info, int progress, long curSize, long totalSize);

    public enum ManagementType
    {
        None = 0,
        Standalone = 1,
        Workgroup = 2,
    }

    public enum ModuleStatus
    {
        None = 0,
        Downloading = 1,
        Failed = 2,
        Completed = 3,
        Suspended = 4,
    }

    public delegate void StatusChangedEventHandler(ModuleInformation info, ModuleStatus status, int failCount, bool end);

    public delegate void UpdateBeginEventHandler(ModuleInformation info, string restartPath);

    /// <summary>
    /// Adds an int exitCode to what the begin callback receives.
    /// </summary>
    public delegate void UpdateEndEventHandler(ModuleInformation info, string restartPath, int exitCode);
}
