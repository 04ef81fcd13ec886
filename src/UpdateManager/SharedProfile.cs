/*
 * Holds a language identifier and a proxy setting. Language can only be set through the
 * constructor that takes it; the parameterless constructor leaves it null.
 */
using Microsoft.Win32;

namespace UpdateManager
{
    /// <summary>
    /// ODMS共有プロファイルクラス
    /// </summary>
    internal class SharedProfile
    {
        private const string DEFAULT_LANGUAGE = LanguageDictionary.ENU;
        private const Proxy DEFAULT_PROXY_VALUE = Proxy.InternatExplorer;

        string _path = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SharedProfile()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="languageID">言語識別子</param>
        public SharedProfile(string languageID)
        {
            this.Language = languageID; 
        }

        /// <summary>
        /// 言語
        /// </summary>
        public string Language
        {
            get;
            private set; 
        }

        /// <summary>
        /// プロキシ値
        /// </summary>
        public Proxy ProxyValue
        {
            // Returns Proxy.InternatExplorer on every read, whichever constructor was used.
            get { return Proxy.InternatExplorer; }
        }
    }
}
