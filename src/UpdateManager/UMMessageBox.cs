/*
 * Declares callbacks for download confirmation, nothing-to-download, download errors and module
 * deletion, and enumerations for management mode and proxy choice. Only the confirmation callback
 * returns a value, a Boolean, to its caller.
 */
using System;
using System.Windows.Forms;
using SOLLATRA.UpdateManagerLibrary;

namespace UpdateManager
{
    #region UI event handlers

    // Download Confirm
    public delegate Boolean DownloadConfirmEventHandler(ModuleInformation info, string language, string descriptionFilePath,
                                                   string styleSheetFilePath);

    // No information or new package
    public delegate void DownloadNothingEventHandler(bool isSoftware, bool autoCheck);

    // Download error
    public delegate void DownloadErrorEventHandler(System.Net.WebExceptionStatus webExpStatus, bool autoCheck);

    // Module deleted
    public delegate void ModuleDeletedEventHandler(string hash);
    #endregion

    public enum ManagementMode
    {
        IndividualSettings = 0,
        AllUserSettings = 1,
        SCP = 10,
    }

    /// <summary>
    /// Values start at 1, so default(Proxy), which is 0, matches no named member.
    /// </summary>
    public enum Proxy
    {
        InternatExplorer = 1,
        NotProxy = 2,
        SprcifiedProxy = 3,
    }
}
