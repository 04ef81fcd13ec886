/*
 * Describes the seven display languages the program knows and picks the one that matches the
 * operating system. LanguageInfo stores a three-letter identifier, a native display name and a
 * Windows locale ID. LanguageDictionary is a single lazily created instance that fills a
 * dictionary keyed by identifier and returns entries by key. It also compares the primary language
 * of the system default LANGID with each entry's locale ID.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UpdateManager
{
    /// <summary>
    /// 言語情報クラス
    /// </summary>
    public class LanguageInfo
    {
        /// <summary>
        /// 言語識別子
        /// </summary>
        public string LanguageID
        {
            get;
            private set;
        }

        /// <summary>
        /// ロケール名
        /// </summary>
        public string LanguageName
        {
            get;
            private set;
        }

        /// <summary>
        /// ロケールID
        /// </summary>
        public int LocaleID
        {
            get;
            private set;
        }

        public enum SetResult
        {
            SetSuccess = 0,
            SetErrDataEmpty = 1,
        }

        /// <summary>
        /// Stores all three values only when both strings are non-empty; otherwise nothing changes
        /// and SetErrDataEmpty is returned. For example, Set(null, "English", 0x0409) leaves
        /// LanguageID null and LocaleID 0. The locale ID itself is not checked.
        /// </summary>
        public SetResult Set(string languageID, string languageName, int localeID)
        {
            SetResult ret = SetResult.SetSuccess;

            if (!string.IsNullOrEmpty(languageID)
                && !string.IsNullOrEmpty(languageName))
            {
                LanguageID = languageID;
                LanguageName = languageName;
                LocaleID = localeID;
            }
            else
            {
                ret = SetResult.SetErrDataEmpty;
            }

            return ret;
        }
    }

    /// <summary>
    /// ロケールディクショナリイテレータ
    /// </summary>
    public class LanguageDictionary
    {
        /// <summary>
        /// ロケールID定義
        /// </summary>
        public const int LANG_ENGLISH = 0x0409;
        public const int LANG_GERMAN = 0x0407;
        public const int LANG_FRENCH = 0x040c;
        public const int LANG_SPANISH = 0x040A;
        public const int LANG_RUSSIAN = 0x0419;
        public const int LANG_SWEDISH = 0x041d;
        public const int LANG_CZECH = 0x0405;

        /// <summary>
        /// 言語識別子定義
        /// </summary>
        public const string ENU = "ENU";
        public const string DEU = "DEU";
        public const string FRA = "FRA";
        public const string ESP = "ESP";
        public const string RUS = "RUS";
        public const string SVE = "SVE";
        public const string CSY = "CSY";

        private static LanguageDictionary m_instance;
        private Dictionary<string, LanguageInfo> m_languageInfoDic;

        #region "API"
        /// <summary>
        /// 言語IDを返却する。
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static ushort GetSystemDefaultLangID();
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private LanguageDictionary()
        {
            // The constructor is private, so instances come only from GetInstance.
            Initialize();
        }

        private void Initialize()
        {
            m_languageInfoDic = new Dictionary<string, LanguageInfo>();

            ///英語情報取得
            LanguageInfo info = new LanguageInfo();
            // Set results are not checked, since every call passes non-empty strings.
            // Dictionary.Add throws on a repeated key, so each identifier may appear only once.
            info.Set(ENU, "English", LANG_ENGLISH);
            m_languageInfoDic.Add(ENU, info);
            ///ドイツ語情報取得
            info = new LanguageInfo();
            info.Set(DEU, "Deutsch", LANG_GERMAN);
            m_languageInfoDic.Add(DEU, info);
            ///フランス語情報取得
            info = new LanguageInfo();
            info.Set(FRA, "Français", LANG_FRENCH);
            m_languageInfoDic.Add(FRA, info);
            ///スペイン語情報取得
            info = new LanguageInfo();
            info.Set(ESP, "Español", LANG_SPANISH);
            m_languageInfoDic.Add(ESP, info);
            ///ロシア語情報取得
            info = new LanguageInfo();
            info.Set(RUS, "Русский", LANG_RUSSIAN);
            m_languageInfoDic.Add(RUS, info);
            ///スウェーデン語情報取得
            info = new LanguageInfo();
            info.Set(SVE, "Svenska", LANG_SWEDISH);
            m_languageInfoDic.Add(SVE, info);
            ///チェコ語情報取得
            info = new LanguageInfo();
            info.Set(CSY, "Česky", LANG_CZECH);
            m_languageInfoDic.Add(CSY, info);
        }

        /// <summary>
        /// ロケールディクショナリのインスタンスを取得する。
        /// </summary>
        /// <returns>ロケールディクショナリのインスタンス</returns>
        public static LanguageDictionary GetInstance()
        {
            // The instance is built on the first call and the same one is returned afterwards.
            if (m_instance == null)
            {
                m_instance = new LanguageDictionary();
            }

            return m_instance;
        }

        /// <summary>
        /// 言語情報を返却する。
        /// </summary>
        public LanguageInfo GetLanguageInfo(string languageID)
        {
            // An identifier not among the seven throws KeyNotFoundException, and null throws
            // ArgumentNullException.
            return m_languageInfoDic[languageID];
        }

        /// <summary>
        /// OSデフォルト言語を取得する。
        /// </summary>
        public string GetDefaultLangID()
        {
            // Stays empty when no entry shares the system's primary language.
            string ret = "";

            if (m_languageInfoDic != null)
            {

                /// OSデフォルト言語IDを取得
                int osDefaultLangID = PRIMARYLANGID(GetSystemDefaultLangID());

                foreach (KeyValuePair<string, LanguageInfo> item in m_languageInfoDic)
                {
                    LanguageInfo info = item.Value;
                    // The seven locale IDs have distinct primary parts, so at most one entry can
                    // match. For example, a system LANGID of 0x0C0A masks to 0x0A, the same as
                    // LANG_SPANISH 0x040A, so ESP is returned.
                    if (PRIMARYLANGID(info.LocaleID) == osDefaultLangID)
                    {
                        ret = info.LanguageID;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 下位10ビットデータ取得
        /// </summary>
        public static int PRIMARYLANGID(int lcid)
        {
            // The ushort cast keeps the low 16 bits and the mask keeps the low 10, dropping the
            // sublanguage bits. For example, 0x0407 gives 0x07.
            return (ushort)lcid & 0x3ff;
        }
    }
}
