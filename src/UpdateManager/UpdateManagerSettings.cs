using System.Xml;

namespace UpdateManager
{
    /// <summary>
    /// DownloadManagerの設定（settings.xml）
    /// </summary>
    public class UpdateManagerSettings
    {
        private const string ROOT_ELEMENT = "settings";

        /// <summary>
        /// 最大の試行回数
        /// </summary>
        public int MaximumRetries { get; set; } = 3;

        /// <summary>
        /// リトライ待ち時間(秒)
        /// </summary>
        public int RetryDelay { get; set; } = 5;

        /// <summary>
        /// ダウンロードのタイムアウト時間(秒)
        /// </summary>
        public int RequestTimeout { get; set; } = 30;

        /// <summary>
        /// A value missing from the file keeps its current value.
        /// </summary>
        public void Load(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            MaximumRetries = ReadValue(xmlDoc, "MaximumRetries", MaximumRetries);
            RetryDelay = ReadValue(xmlDoc, "RetryDelay", RetryDelay);
            RequestTimeout = ReadValue(xmlDoc, "RequestTimeout", RequestTimeout);
        }

        public void Save(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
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
            return node == null ? defaultValue : int.Parse(node.InnerText);
        }
    }
}
