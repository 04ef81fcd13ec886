/*
 * Holds the download retry and timeout options, with built-in defaults of 3, 5 and 30, and reads
 * or writes them as a flat XML file whose root element is named by ROOT_ELEMENT.
 */
using System.Xml;

namespace UpdateManager
{
    /// <summary>
    /// DownloadManagerの設定（settings.xml）
    /// </summary>
    public class UpdateManagerSettings
    {
        private const string ROOT_ELEMENT = "settings";

        private int _maximumRetries = 3;
        private int _retryDelay = 5;
        private int _requestTimeout = 30;

        /// <summary>
        /// 最大の試行回数
        /// </summary>
        public int MaximumRetries
        {
            get { return _maximumRetries; }
            set { _maximumRetries = value; }
        }

        /// <summary>
        /// リトライ待ち時間(秒)
        /// </summary>
        public int RetryDelay
        {
            get { return _retryDelay; }
            set { _retryDelay = value; }
        }

        /// <summary>
        /// ダウンロードのタイムアウト時間(秒)
        /// </summary>
        public int RequestTimeout
        {
            get { return _requestTimeout; }
            set { _requestTimeout = value; }
        }

        /// <summary>
        /// A value missing from the file keeps its current value.
        /// </summary>
        public void Load(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, nothing the document refers to outside itself is fetched while it
            // is loaded.
            xmlDoc.XmlResolver = null;
            // A missing or malformed file throws here and is not caught, so the caller must handle
            // it.
            xmlDoc.Load(path);
            // Each current value is passed as the default: a file holding only RetryDelay 8, read
            // into fresh settings, gives 3, 8 and 30.
            MaximumRetries = ReadValue(xmlDoc, "MaximumRetries", MaximumRetries);
            RetryDelay = ReadValue(xmlDoc, "RetryDelay", RetryDelay);
            RequestTimeout = ReadValue(xmlDoc, "RequestTimeout", RequestTimeout);
        }

        public void Save(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Save writes the same root and element names that ReadValue looks up, so a saved file
            // reads back unchanged.
            XmlElement root = xmlDoc.CreateElement(ROOT_ELEMENT);
            xmlDoc.AppendChild(root);
            root.AppendChild(xmlDoc.CreateElement("MaximumRetries")).InnerText = MaximumRetries.ToString();
            root.AppendChild(xmlDoc.CreateElement("RetryDelay")).InnerText = RetryDelay.ToString();
            root.AppendChild(xmlDoc.CreateElement("RequestTimeout")).InnerText = RequestTimeout.ToString();
            xmlDoc.Save(path);
        }

        private static int ReadValue(XmlDocument xmlDoc, string name, int defaultValue)
        {
            XmlNode node = xmlDoc.SelectSingleNode(ROOT_ELEMENT + "/" + name);
            // Text that is not an integer makes int.Parse throw, and Load then stops with the
            // earlier values already changed.
            return node == null ? defaultValue : int.Parse(node.InnerText);
        }
    }
}
