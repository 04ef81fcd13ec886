using System.Windows.Forms;
using SOLLATRA.GUIResourceLib;

namespace UpdateManager
{
    /// <summary>
    /// UpdateManagerの各フォームの基底クラス
    /// </summary>
    public class UpdateManagerForm : Form
    {
        /// <summary>
        /// The one model of the program, set by Program before any form is made.
        /// </summary>
        public static UpdateManagerModel Model { get; internal set; }

        /// <summary>
        /// The running main form, set by Program.
        /// </summary>
        public static HiddenForm MainForm { get; internal set; }

        /// <summary>
        /// ウインドウタイトル
        /// </summary>
        public string Title
        {
            get { return ManagerMode.Title; }
        }

        /// <summary>
        /// ダウンロードマネージャモードであるか
        /// </summary>
        public bool IsDownloadManager()
        {
            return ManagerMode.Mode == ManagerMode.ModeParam.Manager_Download;
        }
    }
}
