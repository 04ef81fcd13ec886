/*
 * Fetches one URI into one local file on a background thread and reports through three events:
 * status changes, progress in bytes and each failed attempt. DownloadCore runs attempts in a loop,
 * each one a call to DownloadOnce, and ends with exactly one status raised with end set true:
 * Finished, Canceled or Failed. Cancel reaches the worker through a volatile flag, an event that
 * wakes the retry wait, and Abort on the request in flight. Bytes written before a failure or a
 * cancel stay on disk, and the next attempt asks only for the rest when the server answers 206.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace SOLLATRA.UpdateManagerLibrary
{
    /// <summary>
    /// ファイルのダウンロード。Works on its own thread; a failed attempt is tried again after
    /// RetryDelay, up to RetryCount times. A file already partly on disk is carried on with a
    /// Range request.
    /// </summary>
    public class Downloader : IDisposable
    {
        private const int BUFFER_SIZE = 8192;

        private Thread _thread;
        private WebRequest _request;
        private volatile bool _canceled;
        private readonly ManualResetEvent _cancelEvent = new ManualResetEvent(false);
        /// <summary>
        /// 100 s to get a response and 5 min for each read or write, the values HttpWebRequest uses
        /// by default.
        /// </summary>
        private int _requestTimeout = 100000;
        private int _readWriteTimeout = 300000;

        public string URI { get; set; }
        public string Path { get; set; }
        public IWebProxy Proxy { get; set; }

        /// <summary>
        /// タイムアウト時間(ms)
        /// </summary>
        public int RequestTimeout
        {
            get { return _requestTimeout; }
            set { _requestTimeout = value; }
        }

        public int ReadWriteTimeout
        {
            get { return _readWriteTimeout; }
            set { _readWriteTimeout = value; }
        }

        /// <summary>
        /// Attempts after the first failed one.
        /// </summary>
        public int RetryCount { get; set; }

        /// <summary>
        /// リトライ待ち時間(ms)
        /// </summary>
        public int RetryDelay { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// The status of the last failure; Success when the last attempt succeeded.
        /// </summary>
        public WebExceptionStatus DownloadExceptionStatus { get; private set; }

        public event DownloaderErrorEventHandler DownloaderError;
        public event DownloaderStatusChangedEventHandler DownloaderStatusChanged;
        public event DownloaderInProgressEventHandler DownloaderInProgress;

        public void BeginDownload()
        {
            // Each call starts a new thread and replaces _thread, so Join waits only for the
            // latest.
            _thread = new Thread(DownloadCore);
            _thread.IsBackground = true;
            _thread.Start();
        }

        public void Join()
        {
            if (_thread != null)
            {
                _thread.Join();
            }
        }

        /// <summary>
        /// Stops the download; it ends Canceled.
        /// </summary>
        public void Cancel()
        {
            _canceled = true;
            _cancelEvent.Set();
            // Read into a local so the null check and Abort act on the same request; Abort makes a
            // pending GetResponse or Read throw, and DownloadCore reports that as Canceled because
            // the flag is already set.
            WebRequest request = _request;
            if (request != null)
            {
                request.Abort();
            }
        }

        public void Dispose()
        {
            Cancel();
        }

        private void DownloadCore()
        {
            // Raised on the download thread with end false, before the first attempt; the later
            // status events come from this thread too.
            RaiseStatusChanged(DownloaderStatus.Downloading, 0, false);
            int failCount = 0;
            while (true)
            {
                try
                {
                    DownloaderStatus status = DownloadOnce();
                    // Set before the event so handlers can read it; a Canceled result from
                    // DownloadOnce also takes this path and leaves it Success.
                    DownloadExceptionStatus = WebExceptionStatus.Success;
                    RaiseStatusChanged(status, failCount, true);
                    return;
                }
                catch (Exception ex)
                {
                    // An exception caused by Abort arrives here with _canceled set, so it ends the
                    // download instead of counting as a failure.
                    if (_canceled)
                    {
                        RaiseStatusChanged(DownloaderStatus.Canceled, failCount, true);
                        return;
                    }
                    WebException webEx = ex as WebException;
                    DownloadExceptionStatus = webEx != null ? webEx.Status : WebExceptionStatus.UnknownError;
                    failCount++;
                    if (DownloaderError != null)
                    {
                        DownloaderError(this, failCount, ex);
                    }
                }

                // RetryCount 2 allows three attempts: after the third failure failCount is 3, 3 >
                // 2, and the download ends Failed.
                if (failCount > RetryCount)
                {
                    RaiseStatusChanged(DownloaderStatus.Failed, failCount, true);
                    return;
                }
                // WaitOne returns true only when Cancel sets the event; a RetryDelay of 0 retries
                // at once.
                if (_cancelEvent.WaitOne(RetryDelay))
                {
                    RaiseStatusChanged(DownloaderStatus.Canceled, failCount, true);
                    return;
                }
            }
        }

        /// <summary>
        /// One attempt: Finished, or Canceled when stopped; a failure throws.
        /// </summary>
        private DownloaderStatus DownloadOnce()
        {
            FileInfo file = new FileInfo(Path);
            // The bytes already on disk set where the Range request starts: with 4000 bytes the
            // server is asked for byte 4000 onwards.
            long curSize = file.Exists ? file.Length : 0;

            WebRequest request = WebRequest.Create(URI);
            request.Proxy = Proxy;
            request.Timeout = RequestTimeout;
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.ReadWriteTimeout = ReadWriteTimeout;
                if (curSize > 0)
                {
                    httpRequest.AddRange(curSize);
                }
            }
            // Stored before the flag is checked: a Cancel that comes earlier is caught by the
            // check, and one that comes later finds the request to abort.
            _request = request;
            if (_canceled)
            {
                return DownloaderStatus.Canceled;
            }

            WebResponse response;
            try
            {
                response = request.GetResponse();
            }
            catch (WebException ex)
            {
                // On a resume, 416 means that the file on disk is already whole.
                HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                if (curSize > 0 && errorResponse != null && errorResponse.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                {
                    errorResponse.Close();
                    return DownloaderStatus.Finished;
                }
                throw;
            }

            using (response)
            {
                // Anything but 206 sends the whole file, so the download starts over.
                HttpWebResponse httpResponse = response as HttpWebResponse;
                if (httpResponse == null || httpResponse.StatusCode != HttpStatusCode.PartialContent)
                {
                    // FileMode.Create below then truncates the partial file, since the server
                    // sends the file from its first byte.
                    curSize = 0;
                }
                // A ContentLength of -1 means unknown, and totalSize is -1 too; on a 206 it counts
                // only the rest, so 4000 on disk plus 6000 sent gives 10000.
                long totalSize = response.ContentLength < 0 ? -1 : curSize + response.ContentLength;

                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(Path, curSize > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[BUFFER_SIZE];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (_canceled)
                        {
                            // Returning disposes both streams; the bytes written so far stay in
                            // the file for the next resume.
                            return DownloaderStatus.Canceled;
                        }
                        output.Write(buffer, 0, read);
                        curSize += read;
                        if (DownloaderInProgress != null)
                        {
                            DownloaderInProgress(this, curSize, totalSize);
                        }
                    }
                }
                if (!_canceled && totalSize >= 0 && curSize < totalSize)
                {
                    // With totalSize 10000 and a stream that ended at 9000, this throws, the
                    // attempt counts as failed and the next one resumes from 9000.
                    throw new IOException("The connection closed before the end of the file.");
                }
            }
            // A Cancel that arrives after the last read still yields Canceled, even with the whole
            // file written.
            return _canceled ? DownloaderStatus.Canceled : DownloaderStatus.Finished;
        }

        private void RaiseStatusChanged(DownloaderStatus status, int failCount, bool end)
        {
            if (DownloaderStatusChanged != null)
            {
                DownloaderStatusChanged(this, status, failCount, end);
            }
        }
    }
}
