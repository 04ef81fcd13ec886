/*
 * Runs the update manager as an invisible form with a tray icon. The constructor creates the
 * remoting stub and the exit receiver. Load registers model events, starts the server with the
 * stub, restores saved state and starts an update check from DownloadManager.ini and
 * olservice.dat, then may arm a self-close timer. Model events and stub calls can arrive on other
 * threads, and most handlers re-post themselves to the UI thread with BeginInvoke before touching
 * controls. The _criticalScreen counter, Model.HasUpdata and Model.IsDownloading decide whether
 * the form may close itself or accept a command.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SOLLATRA.GUIResourceLib;
using SOLLATRA.UpdateManagerLibrary;

namespace UpdateManager
{
    /// <summary>
    /// メインフォーム
    /// </summary>
    public partial class HiddenForm : UpdateManagerForm
    {
        /// <summary>
        /// クリティカルスクリーンのカウンタ
        /// </summary>
        private int _criticalScreen = 0;

        /// <summary>
        /// アニメーションアイコンのインデックス
        /// </summary>
        private int _animIconIndex = 0;

        /// <summary>
        /// アイコンの状態
        /// </summary>
        private ModuleStatus _iconStatus;

        /// <summary>
        /// 更新対象アプリケーションから呼び出されるスタブ
        /// </summary>
        private UpdateManagerStub _stub;

        /// <summary>
        /// アイコンコレクションフィールド
        /// </summary>
        private IconCollection _iconCollection = new IconCollection();

        /// <summary>
        /// バージョン情報ダイアログ
        /// </summary>
        private VersionDialog _versionDialog;

        /// <summary>
        /// モジュール一覧フォーム
        /// </summary>
        private ModuleListForm _moduleListForm;

        /// <summary>
        /// チェックアウト退避終了レシーバー
        /// </summary>
        private ExitReceiver exitReceiver;

        /// <summary>
        /// アイコンコレクションへのアクセッサ
        /// </summary>
        public IconCollection Icons
        {
            // Returns the form's own collection; Dispose releases it and sets the field to null,
            // so after disposal this returns null.
            get { return _iconCollection; }
        }

        /// <summary>
        /// ウインドウのコンストラクタ
        /// </summary>
        public HiddenForm()
        {
            // Must run first, because it creates notifyIcon, the timers and the menu items that
            // every handler below uses.
            InitializeComponent();

            // スタブの作成
            _stub = new UpdateManagerStub(this);

            // チェックアウト退避終了レシーバーの生成
            exitReceiver = new ExitReceiver();
            // An exit notice closes the form only while no critical dialog is counted; see
            // exitReceiver_ReceiveExit.
            exitReceiver.ReceiveExit += new EventHandler(exitReceiver_ReceiveExit);
        }

        /// <summary>
        /// Loadハンドラ
        /// </summary>
        private void HiddenForm_Load(object sender, EventArgs e)
        {
            // Managerモードの設定
            ManagerMode.SetMode(ManagerMode.ModeParam.Manager_Download);

            // The version dialog is created hidden and shown from the tray menu, while the module
            // list form is shown at once. Both stay owned by this form and are disposed in
            // Dispose.
            _versionDialog = new VersionDialog();
            _moduleListForm = new ModuleListForm();
            _moduleListForm.Show();

            // コンテキストメニュー初期化
            versionToolStripMenuItem.Text = Glossary.GetString(20007);
            // Replaces the English designer texts Show, Version and Exit with strings looked up by
            // number in Glossary.
            showToolStripMenuItem.Text = Glossary.GetString(20006);
            exitToolStripMenuItem.Text = Glossary.GetString(20005);

            // モデルイベント登録
            Model.DownloadNothing += new DownloadNothingEventHandler(Model_DownloadNothing);
            // The StatusChanged, InProgress, UpdateBegin and UpdateEnd handlers switch to the UI
            // thread themselves. DownloadNothing, ModuleDeleted and DownloadError run on whatever
            // thread raises them.
            Model.ModuleDeleted += new ModuleDeletedEventHandler(Model_ModuleDeleted);
            Model.DownloadError += new DownloadErrorEventHandler(Model_DownloadError);
            Model.StatusChanged += new StatusChangedEventHandler(Model_StatusChanged);
            Model.InProgress += new InProgressEventHandler(Model_InProgress);
            Model.UpdateBegin += new UpdateBeginEventHandler(Model_UpdateBegin);
            Model.UpdateEnd += new UpdateEndEventHandler(Model_UpdateEnd);

            // サーバー初期化
            if (!UpdateManagerCommon.InitializeServer(_stub, "100"))
            {
                // If the server cannot be started, the form closes and Load stops here.
                // Model.Restore, the tray icon, the update check and the self-close timer are then
                // all skipped, but FormClosing still calls UninitializeServer.
                Close();
                return;
            }

            // ステータスの復元
            Model.Restore();

            // タスクトレイのアイコンを表示する
            notifyIcon.Visible = true;

            // （テスト用）
            if (Model.IsTestMode)
            {
                // ShowDialog blocks Load until the test form is closed, and in test mode no
                // startup check is started.
                TestForm testForm = new TestForm();
                testForm.ShowDialog(this);
            }
            else
            {
                // Both helpers read files named by relative paths, .\DownloadManager.ini and
                // .\olservice.dat.
                DownloadManagerIni iniFile = new DownloadManagerIni();
                ConfigureFile configFile = new ConfigureFile();

                // ダウンロードマネージャ（ソフトウエア更新）用情報
                string packageName = iniFile.PackageName;
                string moduleName = iniFile.ModuleName;
                string installMode = iniFile.InstallMode;
                string version = iniFile.Version;
                // ConfigureInformation is null when olservice.dat does not exist, so this line
                // needs that file. The values are then passed to Model.CheckUpdate with
                // showConfirm and autoCheck both false.
                string updateInfoUri = configFile.ConfigureInformation.SoftwareUpdateInfoURL;

                // 自動チェック開始
                Model.CheckUpdate(packageName, moduleName, installMode, version, updateInfoUri, false, false);
            }

            // 自動クローズする場合はタイマーをセット
            if (CanAutoClose)
            {
                // タイムアウト値をセット
                SetSelfCloseTimeout(Model.SelfCloseTimeout);
            }
        }

        /// <summary>
        /// 自動終了できるかどうかを取得する
        /// </summary>
        private bool CanAutoClose
        {
            // True only when no critical dialog is open and the model reports no pending update.
            // It is consulted after Load, after a module deletion and on stub commands to decide
            // whether to close.
            get { return _criticalScreen == 0 && !Model.HasUpdata; }
        }

        /// <summary>
        /// コマンドを受け付けられるかどうかを取得する
        /// </summary>
        private bool CanAcceptCommand
        {
            // Stub commands are refused while a critical dialog is open or a download is running.
            get { return _criticalScreen == 0 && !Model.IsDownloading; }
        }

        /// <summary>
        /// 終了ハンドラ
        /// </summary>
        private void HiddenForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // サーバー解放
            UpdateManagerCommon.UninitializeServer(_stub);
        }

        /// <summary>
        /// Shownハンドラ
        /// </summary>
        private void HiddenForm_Shown(object sender, EventArgs e)
        {
            // With Opacity 0, no taskbar button and the Minimized state set in the designer,
            // hiding on Shown leaves only the tray icon visible.
            this.Hide();
        }

        /// <summary>
        /// クリティカルスクリーンに入る
        /// </summary>
        private void EnterCriticalScreen()
        {
            // Interlocked keeps the counter consistent if handlers that do not switch threads,
            // such as Model_DownloadError, run at the same time on different threads. Each Enter
            // is paired with a Leave in a finally block.
            System.Threading.Interlocked.Increment(ref _criticalScreen);
        }

        /// <summary>
        /// クリティカルスクリーンを出る
        /// </summary>
        private void LeaveCriticalScreen()
        {
            System.Threading.Interlocked.Decrement(ref _criticalScreen);
        }

        /// <summary>
        /// モデルイベント：ダウンロード不要
        /// </summary>
        private void Model_DownloadNothing(bool isSoftware, bool autoCheck)
        {
            // Enters and leaves with nothing between, so the counter ends where it started and no
            // message is shown.
            try
            {
                EnterCriticalScreen();
            }
            finally
            {
                LeaveCriticalScreen();
            }
        }

        /// <summary>
        /// モデルイベント：モジュール削除
        /// </summary>
        private void Model_ModuleDeleted(string hash)
        {
            // モジュール一覧の中に当モジュールが含まれている場合は表示から削除する
            if (_moduleListForm != null && !_moduleListForm.IsDisposed)
            {
                // The list form may already have been closed and disposed, so the deletion is
                // forwarded only while it still exists.
                _moduleListForm.Model_ModuleDeleted(hash);
            }

            // 自動終了するかどうかチェック
            if (CanAutoClose)
            {
                // Closes the manager if, after the deletion, no dialog is counted and
                // Model.HasUpdata is false.
                Close();
            }
        }

        /// <summary>
        /// モデルイベント：ダウンロードエラー
        /// </summary>
        private void Model_DownloadError(System.Net.WebExceptionStatus webExpStatus, bool autoCheck)
        {
            try
            {
                // The counter stays raised for the whole modal dialog, so exit notices, stub
                // commands and auto-close are held off until it closes. The finally block lowers
                // it even if the dialog throws.
                EnterCriticalScreen();

                // 自動チェックでない場合はエラーを表示する
                if (!autoCheck)
                {
                    // Errors from automatic checks are not shown; only checks with autoCheck false
                    // get the dialog built from the WebExceptionStatus.
                    DownloadErrorDialog errorDlg = new DownloadErrorDialog(webExpStatus);
                    errorDlg.ShowDialog();
                }
            }
            finally
            {
                LeaveCriticalScreen();
            }
        }

        /// <summary>
        /// モデルイベント：モジュールステータス変更
        /// </summary>
        private void Model_StatusChanged(ModuleInformation info, ModuleStatus status, int failCount, bool end)
        {
            // スレッドを切り替える
            if (InvokeRequired)
            {
                // BeginInvoke queues the same call with the same arguments on the UI thread and
                // returns at once, so the raising thread is not blocked. The queued call then
                // finds InvokeRequired false and runs the body.
                BeginInvoke(new StatusChangedEventHandler(Model_StatusChanged),
                    new object[] { info, status, failCount, end });
                return;
            }

            // アイコン変更
            SetIconStatus(status);

            // ツールチップ更新
            UpdateToolTipText(status, info.Progress);

            // モジュール一覧フォームに通知
            if (_moduleListForm != null && !_moduleListForm.IsDisposed)
            {
                // The tray icon and tooltip are updated before the list form is told.
                _moduleListForm.Model_StatusChanged(info, status, failCount, end);
            }

            // 終了時はメッセージ表示
            if (end)
            {
                // Balloons appear only on the final event for a module: Failed shows an error
                // balloon, Completed an info balloon, and any other status none. An exception
                // while showing the balloon is swallowed so the handler still finishes.
                try
                {
                    if (status == ModuleStatus.Failed)
                    {
                        notifyIcon.ShowBalloonTip(30, Title,
                            Glossary.GetString(20017), ToolTipIcon.Error);
                    }
                    else if (status == ModuleStatus.Completed)
                    {
                        notifyIcon.ShowBalloonTip(30, Title,
                            Glossary.GetString(20018), ToolTipIcon.Info);
                    }
                }
                catch (Exception)
                {
                    // 表示しなくても続行
                }
            }
        }

        /// <summary>
        /// モデルイベント：モジュールダウンロード進捗
        /// </summary>
        private void Model_InProgress(ModuleInformation info, int progress, long curSize, long totalSize)
        {
            // スレッドを切り替える
            if (InvokeRequired)
            {
                // Same re-post as in Model_StatusChanged. The tooltip takes its status from info
                // but the percentage from the progress argument.
                BeginInvoke(new InProgressEventHandler(Model_InProgress),
                    new object[] { info, progress, curSize, totalSize });
                return;
            }

            // ツールチップ更新
            UpdateToolTipText(info.Status, progress);

            // モジュール一覧フォームに通知
            if (_moduleListForm != null && !_moduleListForm.IsDisposed)
            {
                _moduleListForm.Model_InProgress(info, progress, curSize, totalSize);
            }
        }

        /// <summary>
        /// モデルイベント：アップデート開始
        /// </summary>
        private void Model_UpdateBegin(ModuleInformation info, string restartPath)
        {
            // スレッドを切り替える
            if (InvokeRequired)
            {
                // Uses the params overload of BeginInvoke, which queues the call just like the
                // object-array form above.
                BeginInvoke(new UpdateBeginEventHandler(Model_UpdateBegin), info, restartPath);
                return;
            }

            // モジュール一覧のボタンを更新
            if (_moduleListForm != null)
            {
                // Refreshes the list form's buttons once an update has begun.
                _moduleListForm.UpdateButtons();
            }

            // バルーンメッセージ表示
            try
            {
                notifyIcon.ShowBalloonTip(30, Title,
                     Glossary.GetString(20041), ToolTipIcon.Info);
            }
            catch (Exception)
            {
                // 表示しなくても続行
            }
        }

        /// <summary>
        /// モデルイベント：アップデート終了
        /// </summary>
        private void Model_UpdateEnd(ModuleInformation info, string restartPath, int exitCode)
        {
            // スレッドを切り替える            
            if (InvokeRequired)
            {
                // After moving to the UI thread, the handler calls info.WaitForEndOfExecute(-1)
                // before acting on the result. The UI thread handles no other messages until that
                // call returns.
                BeginInvoke(new UpdateEndEventHandler(Model_UpdateEnd), info, restartPath, exitCode);
                return;
            }

            // プログラム実行の終了まで待つ
            info.WaitForEndOfExecute(-1);

            // ソフトウエア更新の場合は自分自身を終了する
            if (info.IsSoftwareUpdata)
            {
                // A software update ends the whole application through MainForm; its exit code is
                // not examined.
                MainForm.Close();
                return;
            }

            // ファームウエア更新が成功しているかどうか
            if (IsFirmUpSucceeded(exitCode))
            {
                // 当モジュールをモデルから削除する
                Model.Delete(info.Hash);
            }
            else
            {
                // A nonzero exit code keeps the module in the model, while a zero code removes it
                // with Model.Delete by hash. Here the error box is modal, and afterwards the list
                // form is brought back with its buttons refreshed.
                string message = Glossary.GetString(20045);

                MessageBox.Show(message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // ファームウェア更新前画面に戻す
                if (_moduleListForm != null && !_moduleListForm.IsDisposed)
                {
                    if (!_moduleListForm.Visible)
                    {
                        _moduleListForm.Show();
                    }
                    _moduleListForm.BringToFront();
                    _moduleListForm.Activate();
                    _moduleListForm.UpdateButtons();
                }
            }
        }

        /// <summary>
        /// ファームウエア実行の成否判断
        /// </summary>
        /// <param name="exitCode">外部プロセスが返すExitCode</param>
        /// <returns>ファームウェア更新状態(成功/失敗)</returns>
        private bool IsFirmUpSucceeded(int exitCode)
        {
            // Only exit code 0 counts as success; any other value, negative included, is a
            // failure. For example, an exit code of 1 returns false and leads to the error box.
            bool isSucceeded = false;

            if (exitCode == 0)
            {
                isSucceeded = true;
            }
            else
            {
                isSucceeded = false;
            }

            return isSucceeded;
        }

        /// <summary>
        /// アイコンの状態を設定する
        /// </summary>
        /// <param name="status">アイコンの状態</param>
        public void SetIconStatus(ModuleStatus status)
        {
            // 重複している場合は何も行わない
            if (_iconStatus == status) return;

            // 状態を設定
            _iconStatus = status;

            // アイコンを設定
            switch (status)
            {
                // None clears both the icon and the tooltip, so nothing shows in the tray.
                // Suspended, Completed and Failed stop the animation and show one fixed icon.
                case ModuleStatus.None:
                    animTimer.Stop();
                    notifyIcon.Icon = null;
                    notifyIcon.Text = string.Empty;
                    break;

                case ModuleStatus.Suspended:
                    animTimer.Stop();
                    notifyIcon.Icon = _iconCollection.PauseIcon;
                    break;

                case ModuleStatus.Completed:
                    animTimer.Stop();
                    notifyIcon.Icon = _iconCollection.SuccessIcon;
                    break;

                case ModuleStatus.Failed:
                    animTimer.Stop();
                    notifyIcon.Icon = _iconCollection.ErrorIcon;
                    break;

                // The animation starts from frame 0, and the tick handler is called directly so
                // the first frame appears at once instead of after one Interval. The designer
                // leaves that Interval at the Timer default.
                case ModuleStatus.Downloading:
                    animTimer.Start();
                    _animIconIndex = 0;
                    animTimer_Tick(animTimer, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// アニメーション用Timer.Tickハンドラ
        /// </summary>
        private void animTimer_Tick(object sender, EventArgs e)
        {
            // Wraps the index after the last frame, and the second test skips the assignment when
            // AnimIcon is empty. With four frames the icons go 0, 1, 2, 3, 0 and so on.
            if (_animIconIndex >= _iconCollection.AnimIcon.Count) _animIconIndex = 0;
            if (_animIconIndex < _iconCollection.AnimIcon.Count)
            {
                notifyIcon.Icon = _iconCollection.AnimIcon[_animIconIndex++];
            }
        }

        /// <summary>
        /// 自動終了設定値をタイマーへセットする
        /// </summary>
        /// <param name="timeout">自動終了設定値</param>
        private void SetSelfCloseTimeout(int timeout)
        {
            // タイムアウト値が0の場合は即終了
            if (timeout == 0)
            {
                // A zero timeout queues the tick handler rather than closing directly, so the
                // close runs after Load has returned. A negative timeout starts no timer, so no
                // timed close happens.
                BeginInvoke(new EventHandler(selfCloseTimer_Tick), selfCloseTimer, EventArgs.Empty);
                return;
            }

            // タイムアウト値が正の値の場合はタイマーをスタート
            if (timeout > 0)
            {
                // Interval is in milliseconds and replaces the 10 set in the designer.
                selfCloseTimer.Interval = timeout;
                selfCloseTimer.Start();
            }
        }

        /// <summary>
        /// 自動終了用Timer.Tickハンドラ
        /// </summary>
        private void selfCloseTimer_Tick(object sender, EventArgs e)
        {
            // The timer fires once. At tick time only Model.HasUpdata is checked, not the critical
            // counter.
            selfCloseTimer.Stop();

            if (!Model.HasUpdata)
            {
                Close();
            }
        }

        /// <summary>
        /// コンテキストメニューを開くとき
        /// </summary>
        private void iconMenuStrip_Opening(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// 「モジュール一覧表示」
        /// </summary>
        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the list form if it is hidden, then brings it forward and activates it. Once
            // the form is disposed the item does nothing.
            if (_moduleListForm != null && !_moduleListForm.IsDisposed)
            {
                if (!_moduleListForm.Visible)
                {
                    _moduleListForm.Show();
                }
                _moduleListForm.BringToFront();
                _moduleListForm.Activate();
            }
        }

        /// <summary>
        /// 「バージョン情報」
        /// </summary>
        private void versionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The version dialog is shown modeless and reused on every click; after disposal the
            // menu item does nothing.
            if (_versionDialog != null && !_versionDialog.IsDisposed)
            {
                if (!_versionDialog.Visible)
                {
                    _versionDialog.Show();
                }
                _versionDialog.BringToFront();
                _versionDialog.Activate();
            }
        }

        /// <summary>
        /// 「終了」
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exit closes MainForm from the base class rather than calling Close on this form.
            MainForm.Close();
        }

        /// <summary>
        /// タスクトレイのアイコンをダブルクリックしたとき
        /// </summary>
        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the tray icon does the same as the Show menu item.
            showToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Called from the stub, often on a remoting thread. When a thread switch is needed the
        /// call is queued and true is returned at once, so the remote caller sees true whatever the
        /// check later decides.
        /// </summary>
        public bool Stub_CheckUpdate(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, bool showConfirm, bool autoCheck)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CheckUpdateCommand(Stub_CheckUpdate),
                    new object[] { packageName, moduleName, managementType, currentVersion, updateInfoUri, showConfirm, autoCheck });
                return true;
            }

            // タイマーを停止する
            selfCloseTimer.Stop();

            // ダウンロード中は受け付けない
            if (Model.IsDownloading)
            {
                // A new check is refused with a balloon while a download runs. Unlike the
                // model-event balloons, this one is not wrapped in try.
                notifyIcon.ShowBalloonTip(30, Title,
                    Glossary.GetString(20020), ToolTipIcon.Info);
                return false;
            }

            // コマンドを受け付けられない状態であれば何もしない
            if (!CanAcceptCommand) return false;

            // ファームウエアのアップデート
            bool ret = Model.CheckUpdate(packageName, moduleName, managementType, currentVersion, updateInfoUri, showConfirm, autoCheck);

            // 終了
            if (!ret && CanAutoClose)
            {
                // If the model reported nothing to do and neither a pending update nor a dialog
                // holds the manager open, it closes.
                Close();
            }
            return ret;
        }

        /// <summary>
        /// Follows the same thread rule as Stub_CheckUpdate: a queued call returns true at once.
        /// </summary>
        private bool Stub_Execute(string updataPath, string requestAppPath, string sollatraRestartSwitch)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ExecuteCommand(Stub_Execute), new object[] { updataPath, requestAppPath, sollatraRestartSwitch });
                return true;
            }

            // タイマーを停止する
            selfCloseTimer.Stop();

            // コマンドを受け付けられない状態であれば何もしない
            if (!CanAcceptCommand) return false;

            // With no pending update and no open dialog, the manager closes instead of running the
            // update and returns false. Otherwise Model.ExecutePath is called and true is
            // returned.
            if (CanAutoClose)
            {
                // 即終了して待機
                Close();
                return false;
            }
            else
            {
                // 起動
                Model.ExecutePath(updataPath, requestAppPath, sollatraRestartSwitch);
                return true;
            }
        }

        /// <summary>
        /// ツールチップテキストを更新する
        /// </summary>
        private void UpdateToolTipText(ModuleStatus status, int progress)
        {
            // Statuses other than the four listed, such as None, give an empty tooltip. For
            // example, Downloading with progress 42 formats 42 into Glossary string 20014.
            string text = string.Empty;
            switch (status)
            {
                case ModuleStatus.Downloading:
                    text = string.Format(Glossary.GetString(20014), progress);
                    break;

                case ModuleStatus.Completed:
                    text = Glossary.GetString(20016);
                    break;

                case ModuleStatus.Failed:
                    text = Glossary.GetString(20015);
                    break;

                case ModuleStatus.Suspended:
                    text = Glossary.GetString(20034);
                    break;
            }

            // tooltip textが変化する場合に更新
            if (notifyIcon.Text != text)
            {
                // Setting Text only on a change avoids rewriting the tray tooltip with identical
                // text on every progress event.
                notifyIcon.Text = text;
            }
        }

        /// <summary>
        /// アプリケーションの終了実行後の通知を受信した
        /// </summary>
        private void exitReceiver_ReceiveExit(object sender, EventArgs e)
        {
            // While a critical dialog is open the exit notice is dropped, not stored for later.
            if (_criticalScreen == 0)
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the timers, the context menu and notifyIcon, which the designer
            // created with this container.
            if (disposing && (components != null))
            {
                components.Dispose();
                // Under Mono the NotifyIcon does not join components; left to its finalizer, it
                // would remove itself from the tray after the display has closed.
                notifyIcon.Dispose();
            }
            // The owned forms and the icon collection are released here, outside the disposing
            // check. _iconCollection is set to null so a second call skips it.
            if (_moduleListForm != null && !_moduleListForm.IsDisposed)
            {
                _moduleListForm.Dispose();
            }
            if (_versionDialog != null && !_versionDialog.IsDisposed)
            {
                _versionDialog.Dispose();
            }
            if (_iconCollection != null)
            {
                _iconCollection.Dispose();
                _iconCollection = null;
            }
            base.Dispose(disposing);
        }

        #region スタブ

        /// <summary>
        /// ファームウエア更新スタブのデリゲート
        /// </summary>
        private delegate bool CheckUpdateCommand(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, bool showConfirm, bool autoCheck);

        /// <summary>
        /// アップデートアプリケーション実行スタブのデリゲート
        /// </summary>
        private delegate bool ExecuteCommand(string updataPath, string requestAppPath, string sollatraRestartSwitch);

        /// <summary>
        /// 更新対象アプリケーションから呼び出されるスタブ
        /// </summary>
        private class UpdateManagerStub : MarshalByRefObject, IUpdateManager
        {
            /// <summary>
            /// Back reference set once in the constructor; each interface call is forwarded to the
            /// form's Stub_ methods.
            /// </summary>
            private HiddenForm _form;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public UpdateManagerStub(HiddenForm form)
            {
                _form = form;
            }

            /// <summary>
            /// ファームウエア最新版のダウンロードを要求する
            /// </summary>
            /// <param name="packageName">パッケージ名</param>
            /// <param name="moduleName">モジュール名</param>
            /// <param name="managementType">管理形態</param>
            /// <param name="currentVersion">現行バージョン</param>
            /// <param name="updateInfoUri">機器固有情報URI</param>
            /// <param name="showConfirm">確認画面の表示有無</param>
            /// <param name="autoCheck">自動チェック</param>
            public bool CheckUpdate(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, bool showConfirm, bool autoCheck)
            {
                // Returns whatever Stub_CheckUpdate returns, which is true whenever the call had
                // to be queued to the UI thread.
                return _form.Stub_CheckUpdate(packageName, moduleName, managementType, currentVersion, updateInfoUri, showConfirm, autoCheck);
            }

            /// <summary>
            /// アップデートアプリケーションを実行する
            /// </summary>
            public bool Execute(string updataPath, string requestAppPath, string sollatraRestartSwitch)
            {
                return _form.Stub_Execute(updataPath, requestAppPath, sollatraRestartSwitch);
            }

            /// <summary>
            /// マネージャに対して、来業者通知に表示するURLを伝えます。
            /// </summary>
            /// <param name="uri">通知用URI</param>
            public void RequestToDownloadLatestFirmware(string uri)
            {
            }

            /// <summary>
            /// 暗号化音声受信機 ファームウエア アップデート
            /// </summary>
            /// <param name="deviceName">機器品番</param>
            /// <param name="serialNumber">機器シリアル番号</param>
            public void RequestToUpdateFirmware(string deviceName, string serialNumber)
            {
            }
        }

        #endregion
    }
}
