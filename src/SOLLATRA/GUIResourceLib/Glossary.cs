using GlossaryLibraryRes;
using UpdateManager;
using VelvodorDataKeep;

namespace SOLLATRA.GUIResourceLib
{
    /// <summary>
    /// 言語リソース
    /// </summary>
    public static class Glossary
    {
        private static readonly api _api = new GlossaryLibrary();

        /// <summary>
        /// A language with no glossary file, or none at all, loads the default language (ENU).
        /// </summary>
        public static void Initialize(string locFile, string language)
        {
            if (_api.VelvodorCreateGlossInstance(locFile, language) != GlossaryResult.Success)
            {
                _api.VelvodorCreateGlossInstance(locFile, LanguageDictionary.ENU);
            }
        }

        public static string GetString(int id)
        {
            return _api.GetDataString(id);
        }
    }
}
