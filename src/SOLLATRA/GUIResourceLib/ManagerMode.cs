namespace SOLLATRA.GUIResourceLib
{
    /// <summary>
    /// マネージャの動作モード
    /// </summary>
    public static class ManagerMode
    {
        /// <summary>
        /// Glossary id of the download manager's window title.
        /// </summary>
        private const int TITLE_DOWNLOAD_MANAGER = 20004;

        public enum ModeParam
        {
            None = 0,
            Manager_Download = 1,
        }

        /// <summary>
        /// None until SetMode is called.
        /// </summary>
        public static ModeParam Mode { get; private set; }

        public static void SetMode(ModeParam mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// ウインドウタイトル
        /// </summary>
        public static string Title
        {
            get { return Glossary.GetString(TITLE_DOWNLOAD_MANAGER); }
        }
    }
}
