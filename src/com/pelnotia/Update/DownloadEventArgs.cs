using System;

namespace com.pelnotia.Update
{
    /// <summary>
    /// Arguments of DownloadEventHandler.
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
    }
}
