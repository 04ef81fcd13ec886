/*
 * Lazily loads the settings file olservice.dat and exposes it as a ConfigureInformation. The first
 * read of the property calls LoadConfigFile. LoadConfigFile passes the relative path to
 * Communication.ConfigLoad, parses the returned text as XML and wraps it. The result is then
 * cached for later reads.
 */
using System.IO;
using System.Xml;
using SOLLATRA.UpdateManagerLibrary;
using com.pelnotia.Service;

namespace UpdateManager
{
    /// <summary>
    /// 環境設定ファイルオープンクラス
    /// </summary>
    internal class ConfigureFile
    {
        /// <summary>
        /// 環境設定ファイルパス
        /// </summary>
        private const string cCONFIGFILE_PATH = ".\\olservice.dat";

        /// <summary>
        /// ConfigureFileインスタンス
        /// </summary>
        private ConfigureInformation _objConfigureInformation;

        /// <summary>
        /// 環境設定情報アクセスプロパティ
        /// </summary>
        public ConfigureInformation ConfigureInformation
        {
            get
            {
                ConfigureInformation objConfigureInformation = null;
                // 環境設定情報がまだ設定されていない場合は、ファイルから読み込む
                if (this._objConfigureInformation == null)
                {
                    // 環境設定情報
                    LoadConfigFile(out objConfigureInformation);
                    // When the file is missing the out value stays null, so nothing is cached. The
                    // property returns null, and the next read tries the file again.
                    this._objConfigureInformation = objConfigureInformation;
                }
                return this._objConfigureInformation;
            }
        }

        /// <summary>
        /// "olservice.dat"ファイルを開きます。
        /// </summary>
        private void LoadConfigFile(out ConfigureInformation objConfigureInformation)
        {
            objConfigureInformation = null;
            string path = cCONFIGFILE_PATH;

            // A missing file is not an error here; the method returns with the out value already
            // set to null.
            if (!File.Exists(path)) return;

            Communication objCommunication = new Communication();
            string xmlText = objCommunication.ConfigLoad(path);
            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws XmlException if the text is not well-formed XML, and nothing here
            // catches it, so it reaches the property's caller.
            xmlDoc.LoadXml(xmlText);

            objConfigureInformation = new ConfigureInformation(xmlDoc);
        }

        public ConfigureFile()
        {
        }
    }
}
