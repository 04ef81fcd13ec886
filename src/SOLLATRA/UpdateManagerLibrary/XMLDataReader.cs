using System.Xml;

namespace SOLLATRA.UpdateManagerLibrary
{
    /// <summary>
    /// XMLデータ読み込みの基底クラス
    /// </summary>
    public class XMLDataReader
    {
        private readonly XmlDocument _xmlDoc;

        public XMLDataReader(XmlDocument xmlDoc)
        {
            _xmlDoc = xmlDoc;
        }

        /// <summary>
        /// The text of the node at that path of the kept document; empty when there is none.
        /// </summary>
        protected string getValue(string path)
        {
            XmlNode node = _xmlDoc.SelectSingleNode(path);
            return node == null ? string.Empty : node.InnerText;
        }
    }
}
