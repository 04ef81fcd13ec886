using System.IO;

namespace com.pelnotia.Service
{
    /// <summary>
    /// サービス設定ファイルの読み込み
    /// </summary>
    public class Communication
    {
        /// <summary>
        /// Gives the text of the configuration file, which is plain XML.
        /// </summary>
        public string ConfigLoad(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
