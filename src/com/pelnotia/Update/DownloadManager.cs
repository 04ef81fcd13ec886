/*
 * Declares the download event delegate, which takes a sender object and a DownloadEventArgs
 * payload.
 */
using System.Xml.XPath;
using System.Windows.Forms;
using com.pelnotia.Service;
using SOLLATRA.UpdateManagerLibrary;
using GlossaryLibraryRes;
using SOLLATRA.SOLLATRALogger;
using SOLLATRA.SOLLATRALogger.Diagnosis;

namespace com.pelnotia.Update
{
    #region DownloadManager delegate
    public delegate void DownloadEventHandler( object sender, DownloadEventArgs args );
    #endregion
}
