/*
 * Test panel shown modally by HiddenForm when Model.IsTestMode is set. Two buttons start update
 * checks on the model with fixed sample arguments. A third steps the tray icon through the module
 * states by calling SetIconStatus on MainForm.
 */
using System;
using System.Windows.Forms;
using SOLLATRA.UpdateManagerLibrary;

namespace UpdateManager
{
    /// <summary>
    /// テスト用フォーム
    /// </summary>
    public partial class TestForm : UpdateManagerForm
    {
        /// <summary>
        /// Starts at None, so the first click of switch icon shows the Suspended icon.
        /// </summary>
        private ModuleStatus _testIconMode = ModuleStatus.None;

        public TestForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loadハンドラ
        /// </summary>
        private void TestForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 「firmware update check」
        /// </summary>
        private void btnFirmwareUpdateCheck_Click(object sender, EventArgs e)
        {
            // Calls the model directly, so the self-close timer, download and critical checks in
            // HiddenForm.Stub_CheckUpdate are bypassed. showConfirm is true and autoCheck false.
            Model.CheckUpdate("DS-5000", "firmware", "", "1.5", "http://updates.example/Firmwares/firmware_update.xml", true, false);
        }

        /// <summary>
        /// 「software update check」
        /// </summary>
        private void btnSoftwareUpdateCheck_Click(object sender, EventArgs e)
        {
            Model.CheckUpdate("Dictation Management System R6", "ODMS R6 DM/TM", "Standalone", "6.0.0", "http://updates.example/Softwares/software_update.xml", true, false);
        }

        /// <summary>
        /// 「switch icon」
        /// </summary>
        private void btnSwitchIcon_Click(object sender, EventArgs e)
        {
            // Cycles None, Suspended, Completed, Failed, Downloading and back to None; a value not
            // listed leaves the mode unchanged.
            switch (_testIconMode)
            {
                case ModuleStatus.None:
                    _testIconMode = ModuleStatus.Suspended;
                    break;
                case ModuleStatus.Suspended:
                    _testIconMode = ModuleStatus.Completed;
                    break;
                case ModuleStatus.Completed:
                    _testIconMode = ModuleStatus.Failed;
                    break;
                case ModuleStatus.Failed:
                    _testIconMode = ModuleStatus.Downloading;
                    break;
                case ModuleStatus.Downloading:
                    _testIconMode = ModuleStatus.None;
                    break;
            }

            // Consecutive steps differ, so the repeat check in SetIconStatus does not skip them
            // unless another caller set that state in between. Downloading starts the icon
            // animation and None clears the icon.
            MainForm.SetIconStatus(_testIconMode);
        }

        #region Disposeパターン
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
