/*
 * Shows each update module as a grid row and sends button actions on the selected row to Model.
 * Model_StatusChanged, Model_InProgress and Model_ModuleDeleted receive module changes. Update
 * finds or creates the row whose Tag holds the module hash, fills it through SetRow and refreshes
 * the buttons. Every button reads the selected row's hash through GetSelectedItem. A timer steps
 * the shared _animationIndex to animate downloading rows. CellFormatting turns Status icons into
 * cached bitmaps, and RowPostPaint draws the module icon kept in the name cell's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using UpdateManager.Properties;

using SOLLATRA.GUIResourceLib;
using SOLLATRA.UpdateManagerLibrary;

namespace UpdateManager
{
	/// <summary>
	/// ModuleListForm의 요약 설명입니다.
	/// </summary>
	public class ModuleListForm : UpdateManagerForm
	{
		/// <summary>
		/// Number of downloading animation frames; GetNextDownloadingAnimationIcon wraps
		/// _animationIndex back to 0 after frame 15.
		/// </summary>
		private const int		ANIMATION_ICON_COUNT = 16;
		/// <summary>
		/// Current animation frame, shared by SetRow and the timer; every
		/// GetNextDownloadingAnimationIcon call advances it by one.
		/// </summary>
		private int				_animationIndex;
		/// <summary>
		/// Bitmaps made from Status icons, keyed by the Icon instance, so CellFormatting converts
		/// each icon once and reuses the bitmap on every repaint.
		/// </summary>
		private Dictionary<Icon, Bitmap>	_statusBitmaps;

		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		private System.Windows.Forms.Label					labelSelectExecutableProgram;
		private System.Windows.Forms.DataGridView gdvModuleList;
		private System.Windows.Forms.Button btnSuspend;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnOptions;
		private System.Windows.Forms.Button btnResume;
		private System.Windows.Forms.Button btnRetry;
		private System.Windows.Forms.DataGridViewImageColumn Status;
		private System.Windows.Forms.DataGridViewTextBoxColumn ModuleName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Version;
		private System.Windows.Forms.DataGridViewTextBoxColumn Progress;
		private System.Windows.Forms.Timer animTimer;



		public ModuleListForm()
		{
			_animationIndex = 0;
			_statusBitmaps	= new Dictionary<Icon, Bitmap>();
			// The bitmap cache is created before InitializeComponent wires the grid events that
			// use it.
			InitializeComponent();
		}

		private void ModuleListForm_Load(object sender, System.EventArgs e)
		{
			this.Text					= Title;
			this.labelSelectExecutableProgram.Text	= Glossary.GetString(20021);
			this.btnSuspend.Text					= Glossary.GetString(20022);
			this.btnClose.Text						= Glossary.GetString(20027);
			this.btnExecute.Text					= Glossary.GetString(20026);
			this.btnDelete.Text						= Glossary.GetString(20035);
			this.btnOptions.Text					= Glossary.GetString(20025);
			this.btnResume.Text						= Glossary.GetString(20024);

			this.Status.HeaderText					= Glossary.GetString(20036);
			this.ModuleName.HeaderText				= Glossary.GetString(20037);
			this.Version.HeaderText					= Glossary.GetString(20011);

            // When IsDownloadManager is true, Execute, Delete and the label are hidden, but
            // UpdateButtons still sets their Enabled state.
            btnExecute.Visible						= (!this.IsDownloadManager());              //상위로 그대로보관(2018.03.21) -- 다운로드 -- 사용 X
            btnDelete.Visible						= (!this.IsDownloadManager());              //상위로 그대로보관(2018.03.21) -- 다운로드 -- 사용 X
            labelSelectExecutableProgram.Visible    = (!this.IsDownloadManager());              //상위로 그대로보관(2018.03.21) -- 다운로드 -- 사용 X

            // Starting the timer here begins the downloading animation driven by animTimer_Tick.
            animTimer.Enabled						= true;
		}

		private void ModuleListForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Only a user close is turned into a hide. Other close reasons close the form
			// normally, so rows survive between showings only for user closes.
			if ( e.CloseReason == CloseReason.UserClosing )
			{
				e.Cancel		= true;
				Hide();
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		private void btnOptions_Click(object sender, System.EventArgs e)
		{
			using (OptionDialog dlg = new OptionDialog())
			{
				// The dialog is seeded with the current Model values; Model.SetOptions runs only
				// on OK, so Cancel leaves the options unchanged.
				dlg.MaximumRetries					= Model.MaximumRetries;
				dlg.RetryDelay						= Model.RetryDelay;
				dlg.RequestTimeout					= Model.RequestTimeout;
				
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					Model.SetOptions(dlg.MaximumRetries, dlg.RetryDelay, dlg.RequestTimeout);
				}
			}
		}

		private void gdvModuleList_SelectionChanged(object sender, System.EventArgs e)
		{
			UpdateButtons();
		}


		#region << Event from Download Model >>
		/// <summary>
		/// Delete ModuleInformation are removed and removes it from the DataGrid. 
		/// </summary>
		/// <param name="hash"></param>
		public void Model_ModuleDeleted(string hash)
		{
			int		rowCount;

			rowCount		= gdvModuleList.Rows.Count;

			// Removes the first row whose Tag equals hash. The break right after RemoveAt keeps
			// the cached rowCount from indexing past the shrunken collection. If nothing matches,
			// the grid is unchanged.
			for ( int index = 0; index < rowCount; index ++ )
			{
				DataGridViewRow		row;
				row				= gdvModuleList.Rows[index];

				//--Null이 아니라면..
				if ( row.Tag != null )
				{
					if( row.Tag.ToString().Equals(hash) )
					{
						gdvModuleList.Rows.RemoveAt(index);
						break;
					}
				}
			}
		}

		/// <summary>
		/// When the model state changed. Modifies the information on the UI DataGrid. 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="status"></param>
		/// <param name="end"></param>
		public void Model_StatusChanged(ModuleInformation info, ModuleStatus status, int failCount, bool end)
		{
			// Update adds or refreshes the row first, so the row for info.Hash exists when the
			// selection loop below looks for it.
			this.Update(info);

			if (status == ModuleStatus.Completed || status == ModuleStatus.Failed)
			{				
				string		hash		= info.Hash;
								
                
                // Selecting the finished or failed row raises SelectionChanged, which refreshes
                // the buttons. It also makes this the row ExecutePackage reads through
                // GetSelectedItem. The selection is cleared first, so this row is the only one
                // selected. A row that is already selected is left as is.
                foreach(DataGridViewRow row in this.gdvModuleList.Rows)
				{
					if ( row.Tag.ToString().Equals(hash) && row.Selected == false )
					{
						this.gdvModuleList.ClearSelection();
						row.Selected = true;

						break;
					}
				}

            // Only a Completed status with end true in download-manager mode launches
            // ExecutePackage, which acts on the row selected just above.
            if (status == ModuleStatus.Completed && end && this.IsDownloadManager())	//다운로드와 수동, 자동 판단해서 실행
            {
                this.ExecutePackage();
            }

            }
		}

		/// <summary>
		/// 진행율을 갱신한다. 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="progress"></param>
		/// <param name="curSize"></param>
		/// <param name="totalSize"></param>
		public void Model_InProgress(ModuleInformation info, int progress, long curSize, long totalSize)
		{
			// The progress arguments are not read here; SetRow copies info.Progress into the
			// Progress cell.
			this.Update(info);
		}
		#endregion << Event form Download Model >>
		
		#region << ModuleList Member Functions >>

		/// <summary>
		/// A new row is filled before it is added, so it never appears empty. UpdateButtons runs on
		/// every call because the selected module's status may have changed.
		/// </summary>
		public void Update(ModuleInformation info)
		{
			DataGridViewRow				row;
			bool						found;

			found			= GetRow(info.Hash, out row);

			SetRow(row, info);

			if ( !found )
			{
				gdvModuleList.Rows.Add(row);
			}

			UpdateButtons();
		}

		/// <summary>
		/// Hash에 설정된 값에 따라 해당 row를 돌려 준다. 
		/// </summary>
		/// <param name="hash"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		private bool GetRow(string hash, out DataGridViewRow row)
		{
			// Returns true when a row tagged with this hash already exists. Otherwise row is a
			// new, detached row with cells for this grid and the hash as Tag, and the caller
			// decides whether to add it.
			bool			found			= false;
			row				= null;
			
			foreach(DataGridViewRow item in this.gdvModuleList.Rows)
			{
				if (item.Tag != null)
				{
					if (item.Tag.ToString().Equals(hash))
					{
						row				= item;
						found			= true;
						break;
					}
				}
			}

			if (row == null)
			{
				row					= new DataGridViewRow();
				// CreateCells gives the detached row one cell per grid column, so SetRow can index
				// cells by column Index.
				row.CreateCells(this.gdvModuleList);
				row.Tag				= hash;
			}

			return found;
		}

		/// <summary>
		/// 파라미터로 입력된 row에 해당 ModuleInformation의 UI를 출력한다.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="info"></param>
		private void SetRow(DataGridViewRow row, ModuleInformation info)
		{
			// Statuses other than these four leave the Status cell as it was. Downloading also
			// advances the shared animation frame.
			switch (info.Status)
			{
				case ModuleStatus.Completed:
					row.Cells[Status.Index].Value					= MainForm.Icons.SuccessIcon;
					break;

				case ModuleStatus.Downloading:
					row.Cells[Status.Index].Value					= this.GetNextDownloadingAnimationIcon();					
					break;

				case ModuleStatus.Failed:
					row.Cells[Status.Index].Value					= MainForm.Icons.ErrorIcon;
					break;

				case ModuleStatus.Suspended:
					row.Cells[Status.Index].Value					= MainForm.Icons.PauseIcon;
					break;
			}

			// Icon, padding and name are set only while the name cell is empty, which means once
			// per row, so the padding is never widened twice.
			if (row.Cells[ModuleName.Index].Value == null || row.Cells[ModuleName.Index].Value.ToString().Length == 0)
			{
				if (info.IsSoftwareUpdata)
				{
                    if (info.IsDCP == true)
                    {
                        // The module icon goes in the cell Tag, not its Value; RowPostPaint draws
                        // the Tag only when it is an Icon.
                        row.Cells[ModuleName.Index].Tag			= Resources.Icon_DCP;
                    }
                    else
                    {
                        row.Cells[ModuleName.Index].Tag			= Resources.software;
                    }
				}
				else if (info.IsFirmwareUpdata)
				{
					// Firmware rows start with the DVRPro icon, which is replaced only when
					// DeviceType equals "RecMic".
					Icon			icon			= Icon.FromHandle(Resources.DVRPro.GetHicon());

					if (info.DeviceType == "RecMic")
					{
						icon			= Icon.FromHandle(Resources.RecMic.GetHicon());
					}

					row.Cells[ModuleName.Index].Tag			= icon;
				}


				Padding			padding;

				padding						= row.Cells[ModuleName.Index].Style.Padding;

				// Left padding grows by the row height to leave room for the icon painted in
				// RowPostPaint. With padding 0 and row height 21, Left becomes 21.
				row.Cells[ModuleName.Index].Style.Padding	= new Padding(padding.Left + row.Height, 
					padding.Top, 
					padding.Right, 
					padding.Bottom);
                
				if (info.IsSoftwareUpdata)
				{
					// Software rows show ModuleName. All other rows show PackageName followed by a
					// Glossary string.
					row.Cells[ModuleName.Index].Value			= info.ModuleName;
				}
				else
				{
					//2011.10 HDP,ITVPro는 제품별 다운로드즉, '제품이름 + 다운로드' 형태로 보여준다.
                    row.Cells[ModuleName.Index].Value = info.PackageName + " " + Glossary.GetString(20063);
                }
			}

			// Version is written once, like the name; Progress below is refreshed on every call.
			if (row.Cells[Version.Index].Value == null || row.Cells[Version.Index].Value.ToString().Length == 0)
			{
				row.Cells[Version.Index].Value				= info.ModuleVersionString;
			}
			
			row.Cells[Progress.Index].Value					= info.Progress;
		}

		#endregion << ModuleList Member Functions >>
	

		/// <summary>
		/// ModuleInformation을 수행할수 있는PE인지, downloading, executing 중인지에 따라 해당 버튼의 이벤트를 설정한다.
		/// </summary>
		public void UpdateButtons()
		{
			ModuleStatus		status				= ModuleStatus.None;
			bool				executable			= false;
			// With no selection, GetSelectedItem returns an empty string. If no info comes back,
			// status stays None and executable stays false.
			ModuleInformation	info				= Model.GetModuleInformation( this.GetSelectedItem() );

			if (info != null)
			{
				status						= info.Status;
				executable					= info.IsExecutable;
			}

			bool				downloading			= Model.IsDownloading;
			bool				executing			= Model.IsExecuting;

			// Suspend, Retry and Resume share one position, and exactly one is visible: Suspend
			// for Downloading, Retry for Failed, Resume for every other status.
			this.btnSuspend.Visible					= status == ModuleStatus.Downloading;
			this.btnRetry.Visible					= status == ModuleStatus.Failed;
			this.btnResume.Visible					= status != ModuleStatus.Downloading && status != ModuleStatus.Failed;

			this.btnSuspend.Enabled					= (info != null) && status != ModuleStatus.Suspended;
			this.btnRetry.Enabled					= (info != null) && !downloading;
			// Resume is enabled only for a selected module that is not downloading, failed or
			// completed, and only while Model reports no download running.
			this.btnResume.Enabled					= info != null && status != ModuleStatus.Downloading && status != ModuleStatus.Failed && status != ModuleStatus.Completed && !downloading;
			// Execute needs an executable module that has completed, and no execution in progress
			// in Model.
			this.btnExecute.Enabled					= executable && status == ModuleStatus.Completed && !executing;
			this.btnDelete.Enabled					= info != null && status != ModuleStatus.Downloading && !executing;
		}


		#region << Control Events >>

		private void btnSuspend_Click(object sender, System.EventArgs e)
		{
			Model.Suspend( this.GetSelectedItem() );
		}

		private void btnResume_Click(object sender, System.EventArgs e)
		{
			Model.Resume( this.GetSelectedItem() );
		}

		private void btnRetry_Click(object sender, System.EventArgs e)
		{
			Model.Retry (this.GetSelectedItem() );
		}

		private void btnExecute_Click(object sender, System.EventArgs e)
		{
			ExecutePackage();
		}

		/// <summary>
		/// Software updates launch only when Model.IsAppRunning is false; otherwise a warning is
		/// shown. Firmware updates always launch. With no selection or another module kind, nothing
		/// happens.
		/// </summary>
		private void ExecutePackage()
		{			
			bool				launch			= false;
			string				hash			= this.GetSelectedItem();
			ModuleInformation	info			= Model.GetModuleInformation( hash );

			if (info != null)
			{
				if (info.IsSoftwareUpdata)
				{
					launch						= (Model.IsAppRunning == false);

					if (Model.IsAppRunning)
					{
						MessageBox.Show(this, Glossary.GetString(20040), Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				else if (info.IsFirmwareUpdata)	// 펌웨어는 실행만 시켜주면 됨
				{
					launch						= true;
				}
			}

			if (launch)
			{
				// The two extra arguments are passed as empty strings.
				Model.Execute(hash,string.Empty, string.Empty);
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			string				hash			= this.GetSelectedItem();
			DataGridViewRow		row				= null;

			// GetRow serves only as an existence check here; the detached row it may create is
			// discarded.
			if (this.GetRow(hash, out row))
			{
				// Builds the quoted name from the selected row's cells, for example "'Name'
				// <Glossary text> 1.0", and inserts it into the confirmation message. Model.Delete
				// runs only on Yes.
				string			name			= String.Format("'{0}' {1} {2}", GetSelectedRowText(ModuleName.Index), Glossary.GetString(20011), GetSelectedRowText(Version.Index));

				if ( MessageBox.Show(this, String.Format( Glossary.GetString(20019), name), Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
				{
					Model.Delete(hash);
				}
			}
		}

		/// <summary>
		/// 선택된 Row의 Tag string을 돌려 준다. 
		/// </summary>
		/// <returns></returns>
		private string GetSelectedItem()
		{
			// The grid has MultiSelect off, so at most one row is selected. The result is empty
			// when no row is selected or its Tag is null.
			DataGridViewSelectedRowCollection	rows			= this.gdvModuleList.SelectedRows;
			string							hash			= string.Empty;

			if (rows.Count == 1)
			{
				object				tag;
				tag					= rows[0].Tag;

				if (tag != null)
				{
					hash			= tag.ToString();
				}
			}

			return hash;
		}

		/// <summary>
		/// 선택된 row의 지정된 인덱스 col의 Value string을 돌려 준다. 
		/// </summary>
		/// <param name="col"></param>
		/// <returns></returns>
		private string GetSelectedRowText(int col)
		{
			string		text		= string.Empty;

			// Only the first selected row is read; the result is empty when none is selected or
			// the cell has no value.
			foreach(DataGridViewRow item in this.gdvModuleList.SelectedRows)
			{
				DataGridViewCell	cell;
				cell					= item.Cells[col];

				if (cell == null || cell.Value == null)
				{
					break;
				}

				text					= cell.Value.ToString();
				break;
			}

			return text;
		}

		private void gdvModuleList_RowPostPaint(object sender, System.Windows.Forms.DataGridViewRowPostPaintEventArgs e)
		{
			// Negative row indexes are skipped.
			if ( e.RowIndex < 0 )
			{
				return;
			}

			DataGridViewCell		cell		= null;

			try
			{
				// If the lookup throws, cell stays null and nothing is drawn.
				cell						= gdvModuleList[ ModuleName.Index, e.RowIndex ];
			}
			catch(Exception)
			{
				
			}

			Icon					icon		= null;
						
			try
			{
				// If cell is null, reading Tag throws; the catch leaves icon null, so the drawing
				// step is skipped.
				icon						= cell.Tag as Icon;
			}
			catch(Exception)
			{
				
			}

			if (cell != null && icon != null)
			{
				// The clip is narrowed to the name cell while drawing and then restored, so the
				// icon stays inside the cell and later painting is not clipped.
				RectangleF			originalClipBounds				= e.Graphics.ClipBounds;

				// The icon is requested as a square of the cell height and centred vertically, 1
				// pixel in from the left. For a cell height of 21 and an icon that comes back 16
				// high, the offset is (21 - 16) / 2 = 2. The sized copy is disposed once drawn.
				icon						= new Icon(icon, cell.Size.Height, cell.Size.Height);
				Rectangle			displayRect						= this.gdvModuleList.GetCellDisplayRectangle(this.ModuleName.Index, e.RowIndex, true);

				e.Graphics.SetClip( displayRect );
				e.Graphics.DrawIcon(icon, displayRect.Left + 1, displayRect.Top + (cell.Size.Height - icon.Height) / 2);
				icon.Dispose();

				e.Graphics.SetClip( originalClipBounds );
			}
		}

		/// <summary>
		/// The Status cell holds an Icon; it is painted as a bitmap, made once for each icon.
		/// </summary>
		private void gdvModuleList_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
			// Only Icon values are swapped for cached bitmaps; other values pass through
			// unchanged.
			Icon						icon		= e.Value as Icon;

			if (icon != null)
			{
				Bitmap					bitmap		= null;

				if (_statusBitmaps.TryGetValue(icon, out bitmap) == false)
				{
					bitmap					= icon.ToBitmap();
					_statusBitmaps.Add(icon, bitmap);
				}
				e.Value						= bitmap;
			}
		}

		private void AnimationInProgress()
		{
			try
			{
				// One frame is taken per tick and used for every downloading row, so all rows
				// animate in step. Modules without a row are skipped, and exceptions are swallowed
				// so the tick never throws.
				Icon					icon			= this.GetNextDownloadingAnimationIcon();
				
				foreach(ModuleInformation item in Model.ModuleList)
				{
					if (item.Status == ModuleStatus.Downloading)
					{
						DataGridViewRow		row			= null;
						
						if (GetRow(item.Hash, out row) == true)
						{
							row.Cells[this.Status.Index].Value			= icon;
						}
					}
				}
			}
			catch(System.Exception)
			{
				
			}
		}

		private Icon GetNextDownloadingAnimationIcon()
		{
			// The index advances before it is read, so the first call returns frame 1. From index
			// 15, it becomes 16, which is greater than 15, so it resets to 0.
			_animationIndex++;

			if (_animationIndex > ModuleListForm.ANIMATION_ICON_COUNT - 1)
			{
				_animationIndex = 0;
			}

			return MainForm.Icons.AnimIcon[_animationIndex];
		}

		#endregion << Control Events >>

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
					// components owns animTimer, so disposing it also disposes the timer.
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
			this.components = new System.ComponentModel.Container();
			this.labelSelectExecutableProgram = new System.Windows.Forms.Label();
			this.gdvModuleList = new System.Windows.Forms.DataGridView();
			this.Status = new System.Windows.Forms.DataGridViewImageColumn();
			this.ModuleName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Version = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Progress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnSuspend = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnExecute = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnOptions = new System.Windows.Forms.Button();
			this.btnResume = new System.Windows.Forms.Button();
			this.btnRetry = new System.Windows.Forms.Button();
			this.animTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.gdvModuleList)).BeginInit();
			this.SuspendLayout();
			// 
			// labelSelectExecutableProgram
			// 
			this.labelSelectExecutableProgram.AutoSize = true;
			this.labelSelectExecutableProgram.Location = new System.Drawing.Point(10, 9);
			this.labelSelectExecutableProgram.Name = "labelSelectExecutableProgram";
			this.labelSelectExecutableProgram.Size = new System.Drawing.Size(35, 12);
			this.labelSelectExecutableProgram.TabIndex = 1;
			this.labelSelectExecutableProgram.Text = "label1";
			// 
			// gdvModuleList
			// 
			this.gdvModuleList.AllowUserToAddRows = false;
			this.gdvModuleList.AllowUserToDeleteRows = false;
			this.gdvModuleList.AllowUserToResizeRows = false;
			this.gdvModuleList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.gdvModuleList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gdvModuleList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Status,
            this.ModuleName,
            this.Version,
            this.Progress});
			this.gdvModuleList.Location = new System.Drawing.Point(12, 24);
			this.gdvModuleList.MultiSelect = false;
			this.gdvModuleList.Name = "gdvModuleList";
			this.gdvModuleList.ReadOnly = true;
			this.gdvModuleList.RowHeadersVisible = false;
			this.gdvModuleList.RowTemplate.Height = 21;
			this.gdvModuleList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gdvModuleList.Size = new System.Drawing.Size(524, 143);
			this.gdvModuleList.TabIndex = 2;
			this.gdvModuleList.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.gdvModuleList_RowPostPaint);
			this.gdvModuleList.SelectionChanged += new System.EventHandler(this.gdvModuleList_SelectionChanged);
			this.gdvModuleList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gdvModuleList_CellFormatting);
			// 
			// Status
			// 
			this.Status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			this.Status.HeaderText = "Status";
			this.Status.Name = "Status";
			this.Status.ReadOnly = true;
			this.Status.Width = 44;
			// 
			// ModuleName
			// 
			this.ModuleName.HeaderText = "Module Name";
			this.ModuleName.Name = "ModuleName";
			this.ModuleName.ReadOnly = true;
			// 
			// Version
			// 
			this.Version.HeaderText = "Version";
			this.Version.Name = "Version";
			this.Version.ReadOnly = true;
			// 
			// Progress
			// 
			this.Progress.HeaderText = "%";
			this.Progress.Name = "Progress";
			this.Progress.ReadOnly = true;
			// 
			// btnSuspend
			// 
			this.btnSuspend.Location = new System.Drawing.Point(12, 173);
			this.btnSuspend.Name = "btnSuspend";
			this.btnSuspend.Size = new System.Drawing.Size(100, 23);
			this.btnSuspend.TabIndex = 3;
			this.btnSuspend.Text = "Suspend";
			this.btnSuspend.UseVisualStyleBackColor = true;
			this.btnSuspend.Click += new System.EventHandler(this.btnSuspend_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(436, 173);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(100, 23);
			this.btnClose.TabIndex = 9;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnExecute
			// 
			this.btnExecute.Location = new System.Drawing.Point(118, 173);
			this.btnExecute.Name = "btnExecute";
			this.btnExecute.Size = new System.Drawing.Size(100, 23);
			this.btnExecute.TabIndex = 6;
			this.btnExecute.Text = "Execute";
			this.btnExecute.UseVisualStyleBackColor = true;
			this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(224, 173);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(100, 23);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.Text = "Delete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnOptions
			// 
			this.btnOptions.Location = new System.Drawing.Point(330, 173);
			this.btnOptions.Name = "btnOptions";
			this.btnOptions.Size = new System.Drawing.Size(100, 23);
			this.btnOptions.TabIndex = 8;
			this.btnOptions.Text = "Options";
			this.btnOptions.UseVisualStyleBackColor = true;
			this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
			// 
			// btnResume
			// 
			this.btnResume.Location = new System.Drawing.Point(12, 173);
			this.btnResume.Name = "btnResume";
			this.btnResume.Size = new System.Drawing.Size(100, 23);
			this.btnResume.TabIndex = 4;
			this.btnResume.Text = "Resume";
			this.btnResume.UseVisualStyleBackColor = true;
			this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
			// 
			// btnRetry
			// 
			this.btnRetry.Location = new System.Drawing.Point(12, 173);
			this.btnRetry.Name = "btnRetry";
			this.btnRetry.Size = new System.Drawing.Size(100, 23);
			this.btnRetry.TabIndex = 5;
			this.btnRetry.Text = "Retry";
			this.btnRetry.UseVisualStyleBackColor = true;
			this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
			// 
			// animTimer
			// 
			this.animTimer.Tick += new System.EventHandler(this.animTimer_Tick);
			// 
			// ModuleListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(548, 208);
			this.Controls.Add(this.btnRetry);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnExecute);
			this.Controls.Add(this.btnOptions);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnResume);
			this.Controls.Add(this.btnSuspend);
			this.Controls.Add(this.gdvModuleList);
			this.Controls.Add(this.labelSelectExecutableProgram);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModuleListForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ModuleListForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModuleListForm_FormClosing);
			this.Load += new System.EventHandler(this.ModuleListForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.gdvModuleList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void animTimer_Tick(object sender, System.EventArgs e)
		{
			// Runs at the timer's interval once Load has enabled it.
			AnimationInProgress();
		}
	}
}
