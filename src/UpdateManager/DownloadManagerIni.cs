/*
 * Reads the launch settings for the download manager from DownloadManager.ini. Four keys in the
 * DownloadManagerOption section are fetched through the Win32 GetPrivateProfileString call and
 * stored in properties that only this class can set. The constructor loads them at once, and
 * Initialize can be called again later to re-read the file.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace UpdateManager
{
    /// <summary>
    /// DownloadManager起動情報ファイルクラス
    /// </summary>
    public class DownloadManagerIni
    {
        /// <summary>
        /// セクション名
        /// </summary>
        private const string SECNAME_DOWNLOADMANAGER_OPTION = "DownloadManagerOption";

        /// <summary>
        /// プロパティ名
        /// </summary>
        private const string PROPERTYNAME_PACKAGE_NAME = "PackageName";
        /// <summary>
        /// Key names inside the section; each one feeds the property of the same name in
        /// Initialize.
        /// </summary>
        private const string PROPERTYNAME_MODULE_NAME = "ModuleName";
        private const string PROPERTYNAME_INSTALL_MODE = "InstallMode";
        private const string PROPERTYNAME_VERSION = "Version";

        /// <summary>
        /// 起動情報ファイルパス
        /// </summary>
        private const string INIFILE_PATH = ".\\DownloadManager.ini";

        /// <summary>
        /// パッケージ名
        /// </summary>
        public string PackageName
        {
            get;
            private set; 
        }

        /// <summary>
        /// モジュール名
        /// </summary>
        public string ModuleName
        {
            get;
            private set;
        }

        /// <summary>
        /// インストールモード
        /// </summary>
        public string InstallMode
        {
            get;
            private set;
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public string Version
        {
            get;
            private set;
        }

        #region "API"

        /// <summary>
        /// Win32 call that copies one INI value into the buffer; its return value, the number of
        /// characters copied, is ignored by GetIniFileValue.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        static extern int GetPrivateProfileString(string lpApplicationName,
            string lpKeyName, string lpDefault, StringBuilder lpReturnedstring,
            int nSize, string lpFileName);

        #endregion


        public DownloadManagerIni()
        {
            // Iniファイルの内容を読み込む
            Initialize();
        }
        
        /// <summary>
        /// INIファイルから値を取得する。
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>INIファイルから取得した値</returns>
        private static string GetIniFileValue(string propertyName)
        {
            //戻り値を受け取る領域を確保する
            StringBuilder stb = new StringBuilder(256);

            // The default is the empty string, so a missing file, section or key gives an empty
            // property rather than null. The buffer holds 256 characters, so at most 255 come back
            // and longer values are cut.
            GetPrivateProfileString(SECNAME_DOWNLOADMANAGER_OPTION, propertyName, string.Empty, stb, stb.Capacity, INIFILE_PATH);

            return stb.ToString();
        }

        /// <summary>
        /// 各プロパティへ値をセットする。
        /// </summary>
        public void Initialize()
        {
            // HiddenForm passes these four values, together with the software update URL from
            // olservice.dat, to Model.CheckUpdate at startup.
            this.PackageName = GetIniFileValue(PROPERTYNAME_PACKAGE_NAME);
            this.ModuleName = GetIniFileValue(PROPERTYNAME_MODULE_NAME);
            this.InstallMode = GetIniFileValue(PROPERTYNAME_INSTALL_MODE);
            this.Version = GetIniFileValue(PROPERTYNAME_VERSION);
        }
    }
}
