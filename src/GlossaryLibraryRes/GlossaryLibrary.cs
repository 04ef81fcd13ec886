using System.Collections.Generic;
using System.IO;
using System.Xml;
using VelvodorDataKeep;

namespace GlossaryLibraryRes
{
    /// <summary>
    /// Glossary read from a plain XML file beside the executable, named "{strLocFile}_{strLang}.xml":
    /// &lt;glossary&gt;&lt;string id="20001"&gt;OK&lt;/string&gt;...&lt;/glossary&gt;.
    /// </summary>
    public class GlossaryLibrary : api
    {
        private readonly Dictionary<int, string> _strings = new Dictionary<int, string>();
        private string _language = string.Empty;

        /// <summary>
        /// Loads the file of that language; a missing file leaves the loaded texts as they were.
        /// </summary>
        public GlossaryResult VelvodorCreateGlossInstance(string strLocFile, string strLang)
        {
            string dir = Path.GetDirectoryName(typeof(GlossaryLibrary).Assembly.Location);
            string path = Path.Combine(dir, string.Format("{0}_{1}.xml", strLocFile, strLang));
            if (!File.Exists(path))
            {
                return GlossaryResult.FileNotFound;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            _strings.Clear();
            foreach (XmlElement element in xmlDoc.SelectNodes("/glossary/string"))
            {
                _strings[int.Parse(element.GetAttribute("id"))] = element.InnerText;
            }
            _language = strLang;
            return GlossaryResult.Success;
        }

        public string GetInitLanguage()
        {
            return _language;
        }

        /// <summary>
        /// An id that the glossary does not hold gives an empty string.
        /// </summary>
        public string GetDataString(int nId)
        {
            string text;
            return _strings.TryGetValue(nId, out text) ? text : string.Empty;
        }
    }
}
