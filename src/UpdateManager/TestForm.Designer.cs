namespace UpdateManager
{
    partial class TestForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.btnFirmwareUpdateCheck = new System.Windows.Forms.Button();
            this.btnSoftwareUpdateCheck = new System.Windows.Forms.Button();
            this.btnSwitchIcon = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnFirmwareUpdateCheck
            // 
            this.btnFirmwareUpdateCheck.Location = new System.Drawing.Point(12, 12);
            this.btnFirmwareUpdateCheck.Name = "btnFirmwareUpdateCheck";
            this.btnFirmwareUpdateCheck.Size = new System.Drawing.Size(158, 23);
            this.btnFirmwareUpdateCheck.TabIndex = 0;
            this.btnFirmwareUpdateCheck.Text = "firmware update check";
            this.btnFirmwareUpdateCheck.UseVisualStyleBackColor = true;
            this.btnFirmwareUpdateCheck.Click += new System.EventHandler(this.btnFirmwareUpdateCheck_Click);
            // 
            // btnSoftwareUpdateCheck
            // 
            this.btnSoftwareUpdateCheck.Location = new System.Drawing.Point(12, 41);
            this.btnSoftwareUpdateCheck.Name = "btnSoftwareUpdateCheck";
            this.btnSoftwareUpdateCheck.Size = new System.Drawing.Size(158, 23);
            this.btnSoftwareUpdateCheck.TabIndex = 1;
            this.btnSoftwareUpdateCheck.Text = "software update check";
            this.btnSoftwareUpdateCheck.UseVisualStyleBackColor = true;
            this.btnSoftwareUpdateCheck.Click += new System.EventHandler(this.btnSoftwareUpdateCheck_Click);
            // 
            // btnSwitchIcon
            // 
            this.btnSwitchIcon.Location = new System.Drawing.Point(12, 70);
            this.btnSwitchIcon.Name = "btnSwitchIcon";
            this.btnSwitchIcon.Size = new System.Drawing.Size(158, 23);
            this.btnSwitchIcon.TabIndex = 2;
            this.btnSwitchIcon.Text = "switch icon";
            this.btnSwitchIcon.UseVisualStyleBackColor = true;
            this.btnSwitchIcon.Click += new System.EventHandler(this.btnSwitchIcon_Click);
            // 
            // TestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.btnSwitchIcon);
            this.Controls.Add(this.btnSoftwareUpdateCheck);
            this.Controls.Add(this.btnFirmwareUpdateCheck);
            this.Name = "TestForm";
            this.Text = "TestForm";
            this.Load += new System.EventHandler(this.TestForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnFirmwareUpdateCheck;
        private System.Windows.Forms.Button btnSoftwareUpdateCheck;
        private System.Windows.Forms.Button btnSwitchIcon;
    }
}
