namespace SOLLATRA.GUIResourceLib
{
    /// <summary>
    /// 文字列ID
    /// </summary>
    public class StringID
    {
        /// <summary>
        /// Each value is a glossary id.
        /// </summary>
        public enum ID
        {
            STRID_UPDMGR_FAILED_TO_GET_PROXYSETTING = 20042,
            STRID_UPDMGR_DOWNLOAD_EXCEPTION = 20043,
        }
    }
}
