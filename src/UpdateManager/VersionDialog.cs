/*
 * Shows the window title and the assembly version, formatted through glossary text 20008, in a
 * fixed dialog whose OK button hides it instead of closing it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SOLLATRA.GUIResourceLib;

namespace UpdateManager
{
    /// <summary>
    /// バージョン情報ダイアログ
    /// </summary>
    public class VersionDialog : UpdateManagerForm
    {
        private Label lblVersion;
        private Button btnOK;

        public VersionDialog()
        {
            InitializeComponent();

            this.Text = Title;
            // The title is on the first line and the version on the second.
            this.lblVersion.Text = Title + Environment.NewLine
                + string.Format(Glossary.GetString(20008), typeof(VersionDialog).Assembly.GetName().Version);
            this.btnOK.Text = Glossary.GetString(20001);
        }

        /// <summary>
        /// The dialog is made once and reused, so OK only hides it.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void InitializeComponent()
        {
            this.lblVersion = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new Point(12, 12);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(260, 40);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(197, 58);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // VersionDialog
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(284, 93);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
