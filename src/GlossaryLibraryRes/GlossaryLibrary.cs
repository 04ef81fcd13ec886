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
        /// Loads the file of that language in place of the texts loaded before; with no file there
        /// are no texts.
        /// </summary>
        public GlossaryResult VelvodorCreateGlossInstance(string strLocFile, string strLang)
        {
            _strings.Clear();
            _language = string.Empty;
            string dir = Path.GetDirectoryName(typeof(GlossaryLibrary).Assembly.Location);
            string path = Path.Combine(dir, string.Format("{0}_{1}.xml", strLocFile, strLang));
            if (!File.Exists(path))
            {
                return GlossaryResult.FileNotFound;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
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
