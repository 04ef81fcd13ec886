/*
 * Gives named access to four service URLs held in the XML settings document. Each is read through
 * the base class's getValue with a slash-separated element path under
 * services/sollatra_service_info.
 */
using System.Xml;
using SOLLATRA.UpdateManagerLibrary;

namespace UpdateManager
{
    /// <summary>
    /// 環境設定情報
    /// </summary>
    public class ConfigureInformation : XMLDataReader
    {
        /// <summary>
        /// 認証情報URL
        /// </summary>
        private const string cSOFTWARE_ACTIVATION_INFO_URL = "services/sollatra_service_info/software_activation_info/url";

        /// <summary>
        /// ソフトウエア更新情報URL
        /// </summary>
        private const string cSOFTWARE_UPDATE_INFO_URL = "services/sollatra_service_info/software_update_info/url";

        /// <summary>
        /// ファームウエア更新情報URL
        /// </summary>
        private const string cFIRMWARE_UPDATE_INFO_URL = "services/sollatra_service_info/firmware_update_info/url";

        /// <summary>
        /// 取扱説明書情報URL
        /// </summary>
        private const string cDEVICE_MANUAL_INFO_URL = "services/sollatra_service_info/device_manual_info/url";

        /// <summary>
        /// 認証情報URL
        /// </summary>
        public string SoftwareActivateInfoURL
        {
            // Each getter calls getValue on every read and nothing is cached in this class, so the
            // value comes from the document handed to the constructor at the time of the read.
            get { return getValue(cSOFTWARE_ACTIVATION_INFO_URL); }
        }

        /// <summary>
        /// ソフトウエア更新情報URL
        /// </summary>
        public string SoftwareUpdateInfoURL
        {
            get { return getValue(cSOFTWARE_UPDATE_INFO_URL); }
        }

        /// <summary>
        /// ファームウエア更新情報URL
        /// </summary>
        public string FirmwareUpdateInfoURL
        {
            get { return getValue(cFIRMWARE_UPDATE_INFO_URL); }
        }

        /// <summary>
        /// 取扱説明書情報URL
        /// </summary>
        public string DeviceManualInfoURL
        {
            get { return getValue(cDEVICE_MANUAL_INFO_URL); }
        }

        /// <summary>
        /// The document is handed unchanged to XMLDataReader; in this program ConfigureFile builds
        /// it from olservice.dat before constructing this object.
        /// </summary>
        public ConfigureInformation(XmlDocument xmlDoc) : base(xmlDoc)
        {
        }
    }
}
