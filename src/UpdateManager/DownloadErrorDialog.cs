/*
 * Shows a fixed-size dialog whose one label holds a glossary message chosen by the status of a
 * failed web request, under the window title shared by all the program's forms, with an OK button
 * that closes it.
 */
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using SOLLATRA.GUIResourceLib;

namespace UpdateManager
{
    /// <summary>
    /// ダウンロードエラーダイアログ
    /// </summary>
    public class DownloadErrorDialog : UpdateManagerForm
    {
        private Label lblMessage;
        private Button btnOK;

        /// <summary>
        /// Success means the listing came but held no module of the version asked or newer.
        /// </summary>
        public DownloadErrorDialog(WebExceptionStatus webExpStatus)
        {
            InitializeComponent();

            int messageId;
            // Both name-resolution statuses share one message, and every status without a case of
            // its own, such as ProtocolError, falls to the default.
            switch (webExpStatus)
            {
                case WebExceptionStatus.Success:
                    messageId = 20009;
                    break;
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                    messageId = 20010;
                    break;
                case WebExceptionStatus.ConnectFailure:
                    messageId = 20012;
                    break;
                case WebExceptionStatus.Timeout:
                    messageId = 20013;
                    break;
                default:
                    messageId = 20032;
                    break;
            }

            this.Text = Title;
            this.lblMessage.Text = Glossary.GetString(messageId);
            this.btnOK.Text = Glossary.GetString(20001);
        }

        /// <summary>
        /// The OK button's DialogResult closes the dialog when it is shown with ShowDialog, so no
        /// click handler is needed.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(320, 48);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(257, 66);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            // 
            // DownloadErrorDialog
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(344, 101);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadErrorDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
