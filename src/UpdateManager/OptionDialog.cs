/*
 * Edits three non-negative integer settings, each backed by a NumericUpDown with a maximum of
 * 999999999. The caller sets the properties, shows the dialog and reads them back when it returns
 * OK. The constructor localizes all labels and buttons after InitializeComponent has created them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SOLLATRA.GUIResourceLib;

namespace UpdateManager
{
	/// <summary>
	/// OptionDialog의 요약 설명입니다.
	/// </summary>
	public class OptionDialog : UpdateManagerForm
	{
		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox grbSettings;
		private System.Windows.Forms.Label lblMaximumRetries;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblRequestTimeout;
		private System.Windows.Forms.Label lblRetryDelay;
		private System.Windows.Forms.Label lblSeconds1;
		private System.Windows.Forms.Label lblSeconds2;
		private System.Windows.Forms.NumericUpDown numRequestTimeout;
		private System.Windows.Forms.NumericUpDown numRetryDelay;
		private System.Windows.Forms.NumericUpDown numMaximumRetries;
		
		public int MaximumRetries
		{
			get
			{
				// The Value is a decimal that fits in int, because Maximum is 999999999 and
				// Minimum is 0. Setting a value outside that range makes NumericUpDown throw
				// ArgumentOutOfRangeException.
				return (int)this.numMaximumRetries.Value;
			}

			set
			{
				this.numMaximumRetries.Value = value;
			}
		}

		public int RetryDelay
		{
			get
			{
				return (int)this.numRetryDelay.Value;
			}

			set
			{
				this.numRetryDelay.Value = value;
			}
		}

		public int RequestTimeout
		{
			get
			{
				return (int)this.numRequestTimeout.Value;
			}

			set
			{
				this.numRequestTimeout.Value = value;
			}
		}

		public OptionDialog()
		{
			// InitializeComponent must run first, because the labels and buttons set below do not
			// exist until it does.
			this.InitializeComponent();

			this.Text								= Title;
			this.grbSettings.Text					= Glossary.GetString(20038);
			this.lblMaximumRetries.Text				= Glossary.GetString(20028);
			this.lblRetryDelay.Text					= Glossary.GetString(20029);
			this.lblRequestTimeout.Text				= Glossary.GetString(20030);
			this.lblSeconds1.Text					= Glossary.GetString(20031);
			this.lblSeconds2.Text					= Glossary.GetString(20031);
			this.btnCancel.Text						= Glossary.GetString(20002);
			this.btnOK.Text							= Glossary.GetString(20001);
		}

		private void numericField_Leave(object sender, System.EventArgs e)
		{
			// Reading Value commits any typed text, and writing it back to Text makes the box show
			// the committed number.
			if (sender is NumericUpDown)
			{
				((Control)sender).Text = ((NumericUpDown)sender).Value.ToString();
			}
		}


		#region << Windows Form Designer generated code >>

		/// <summary>
		/// Dispose 
		/// 리소스를 모두 사용한 다음 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마시기 바랍니다.
		/// </summary>
		private void InitializeComponent()
		{
            this.grbSettings = new System.Windows.Forms.GroupBox();
            this.numRequestTimeout = new System.Windows.Forms.NumericUpDown();
            this.numRetryDelay = new System.Windows.Forms.NumericUpDown();
            this.numMaximumRetries = new System.Windows.Forms.NumericUpDown();
            this.lblRequestTimeout = new System.Windows.Forms.Label();
            this.lblSeconds2 = new System.Windows.Forms.Label();
            this.lblSeconds1 = new System.Windows.Forms.Label();
            this.lblRetryDelay = new System.Windows.Forms.Label();
            this.lblMaximumRetries = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grbSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRequestTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRetryDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumRetries)).BeginInit();
            this.SuspendLayout();
            // 
            // grbSettings
            // 
            this.grbSettings.Controls.Add(this.numRequestTimeout);
            this.grbSettings.Controls.Add(this.numRetryDelay);
            this.grbSettings.Controls.Add(this.numMaximumRetries);
            this.grbSettings.Controls.Add(this.lblRequestTimeout);
            this.grbSettings.Controls.Add(this.lblSeconds2);
            this.grbSettings.Controls.Add(this.lblSeconds1);
            this.grbSettings.Controls.Add(this.lblRetryDelay);
            this.grbSettings.Controls.Add(this.lblMaximumRetries);
            this.grbSettings.Location = new System.Drawing.Point(12, 12);
            this.grbSettings.Name = "grbSettings";
            this.grbSettings.Size = new System.Drawing.Size(290, 99);
            this.grbSettings.TabIndex = 0;
            this.grbSettings.TabStop = false;
            this.grbSettings.Text = "Settings";
            // 
            // numRequestTimeout
            // 
            this.numRequestTimeout.Location = new System.Drawing.Point(134, 68);
            this.numRequestTimeout.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numRequestTimeout.Name = "numRequestTimeout";
            this.numRequestTimeout.Size = new System.Drawing.Size(56, 19);
            this.numRequestTimeout.TabIndex = 6;
            this.numRequestTimeout.Leave += new System.EventHandler(this.numericField_Leave);
            // 
            // numRetryDelay
            // 
            this.numRetryDelay.Location = new System.Drawing.Point(134, 43);
            this.numRetryDelay.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numRetryDelay.Name = "numRetryDelay";
            this.numRetryDelay.Size = new System.Drawing.Size(56, 19);
            this.numRetryDelay.TabIndex = 3;
            this.numRetryDelay.Leave += new System.EventHandler(this.numericField_Leave);
            // 
            // numMaximumRetries
            // 
            this.numMaximumRetries.Location = new System.Drawing.Point(134, 19);
            this.numMaximumRetries.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numMaximumRetries.Name = "numMaximumRetries";
            this.numMaximumRetries.Size = new System.Drawing.Size(56, 19);
            this.numMaximumRetries.TabIndex = 1;
            this.numMaximumRetries.Leave += new System.EventHandler(this.numericField_Leave);
            // 
            // lblRequestTimeout
            // 
            this.lblRequestTimeout.Location = new System.Drawing.Point(6, 71);
            this.lblRequestTimeout.Name = "lblRequestTimeout";
            this.lblRequestTimeout.Size = new System.Drawing.Size(125, 16);
            this.lblRequestTimeout.TabIndex = 5;
            this.lblRequestTimeout.Text = "Request Timeout:";
            this.lblRequestTimeout.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSeconds2
            // 
            this.lblSeconds2.Location = new System.Drawing.Point(196, 71);
            this.lblSeconds2.Name = "lblSeconds2";
            this.lblSeconds2.Size = new System.Drawing.Size(88, 16);
            this.lblSeconds2.TabIndex = 7;
            this.lblSeconds2.Text = "seconds";
            // 
            // lblSeconds1
            // 
            this.lblSeconds1.Location = new System.Drawing.Point(196, 46);
            this.lblSeconds1.Name = "lblSeconds1";
            this.lblSeconds1.Size = new System.Drawing.Size(88, 16);
            this.lblSeconds1.TabIndex = 4;
            this.lblSeconds1.Text = "seconds";
            // 
            // lblRetryDelay
            // 
            this.lblRetryDelay.Location = new System.Drawing.Point(6, 46);
            this.lblRetryDelay.Name = "lblRetryDelay";
            this.lblRetryDelay.Size = new System.Drawing.Size(125, 16);
            this.lblRetryDelay.TabIndex = 2;
            this.lblRetryDelay.Text = "Retry Delay:";
            this.lblRetryDelay.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMaximumRetries
            // 
            this.lblMaximumRetries.Location = new System.Drawing.Point(6, 21);
            this.lblMaximumRetries.Name = "lblMaximumRetries";
            this.lblMaximumRetries.Size = new System.Drawing.Size(125, 16);
            this.lblMaximumRetries.TabIndex = 0;
            this.lblMaximumRetries.Text = "Maximum Retries:";
            this.lblMaximumRetries.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(227, 117);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(146, 117);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // OptionDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(314, 148);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grbSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OptionDialog";
            this.grbSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numRequestTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRetryDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumRetries)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
