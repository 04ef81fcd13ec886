/*
 * Runs the download-and-install workflow for module updates. It loads settings, language resources
 * and the proxy choice, then rebuilds a list of ModuleInformation entries from the update folders
 * on disk. It checks a remote XML listing for a matching entry, downloads that entry through a
 * Downloader, and lets callers suspend, resume, retry, execute or delete entries by hash. The list
 * _list is the shared state: ExecuteDownload and AddModuleInformation put entries in, while
 * RemoveModuleInformation and Dispose take them out and dispose them. Initialize must run first,
 * because it builds the relay delegates, settings and folders the other methods use. Per-module
 * status, progress and update-begin/end events are forwarded to this class's own events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.Text;
using System.Threading;
using Microsoft.Win32;

using SOLLATRA.UpdateManagerLibrary;
using SOLLATRA.GUIResourceLib;

namespace UpdateManager
{
    /// <summary>
    /// DownloadManagerのModel。
    /// </summary>
    public class UpdateManagerModel : IDisposable
    {
        /// <summary>
        /// Matched by HasSwitch against each whole command-line argument, case-sensitively, so only
        /// the exact text "-test" turns IsTestMode on.
        /// </summary>
        private const string TEST_MODE_SWITCH = "-test";

        /// <summary>
        /// Seconds returned by SelfCloseTimeout when the "-t" switch is absent, has no argument
        /// after it, or that argument does not convert to an int.
        /// </summary>
        private const int SELF_CLOSE_TIMEOUT_DEFAULT = 10;
        private const string SELF_CLOSE_TIMEOUT_SWITCH = "-t";
        /// <summary>レジストリ情報（SOLLATRAPlayer用）</summary>
        private const string REG_DSSPLAYER_INSTALL = @"SOFTWARE\Minoza\ODMSR8\Install";
        /// <summary>
        /// GetAssemblyVersion checks these HKLM keys in order, transcription first and then
        /// dictation, and reads the version from the first one found.
        /// </summary>
        private const string REG_DICTATION_MODULE_INSTALL = @"SOFTWARE\Minoza\ODMSR8\Dictation Module\Install";
        private const string REG_TRANSCRIPTION_MODULE_INSTALL = @"SOFTWARE\Minoza\ODMSR8\Transcription Module\Install";
        /// <summary>レジストリ情報（SOLLATRAPlayerStandart用）</summary>
        private const string REG_STD_DICTATION_MODULE_INSTALL = @"SOFTWARE\Minoza\SOLLATRAPlayerStandard\Dictation Module\Install";
        private const string REG_STD_TRANSCRIPTION_MODULE_INSTALL = @"SOFTWARE\Minoza\SOLLATRAPlayerStandard\Transcription Module\Install";
        /// <summary>レジストリ名</summary>
        private const string REG_VERSION = "Version";
        private const string REG_CONFIG_MANAGEMENT_MODE = "ConfigManagementMode";
        /// <summary>
        /// Joined under CommonApplicationData or ApplicationData by GetProfilePathPro, depending on
        /// the management mode read from the registry.
        /// </summary>
        private const string APPLICATION_DATA_FOLDER_PATH = @"Minoza\ODMSR8\DMTM";
        private const string APPLICATION_DATA_FOLDER_PATH_STD = @"Minoza\SOLLATRAPlayerStandard";
        /// <summary>拡張子</summary>
        private const string USER_PROFILE_EXT = ".xml";

        /// <summary>アップデートデータ用フォルダ</summary>
        private const string UPDATEMANAGER_FOLDER_PATH = @"Minoza\UpdateManager";

        /// <summary>リソースファイルパス</summary>
        private const string cSTYLESHEET_PATH = @"UpdateService\RSSCore.xsl";
        /// <summary>インストールパスキー</summary>
        private const string cPATH = "Path";
        /// <summary>
        /// Joined with _installPath by UpdateUtilPath to form the full path of the utility.
        /// </summary>
        private const string cUPDATE_UTIL_EXE = "UpdateUtil.exe";
        private const string cDICTATION_MODULE_EXE = "DictationModule.exe";
        private const string cTRANSCRIPTION_MODULE_EXE = "TranscriptionModule.exe";

        /// <summary>設定ファイル名</summary>
        private const string SETTINGS_FILE_NAME = "settings.xml";

        /// <summary>
        /// Only its ProxyValue is read, by InitializeWebProxy, to choose the proxy for every
        /// Downloader.
        /// </summary>
        private SharedProfile _sharedProfile = new SharedProfile();          //共有プロファイル情報
        private string _installPath = string.Empty;                         //インストールパス
        /// <summary>
        /// Filled by InitializeGlossary; Execute falls back to LanguageDictionary.ENU while it is
        /// still empty.
        /// </summary>
        private string _language = string.Empty;                            //言語設定
        /// <summary>
        /// Copied into each Downloader by CreateDownloader; a null value is passed through
        /// unchanged.
        /// </summary>
        private IWebProxy _proxy;                                           //プロキシ設定（対象ならProxy、対象外ならｎｕｌｌ）

        /// <summary>
        /// Starts with the defaults of UpdateManagerSettings, is overwritten from settings.xml by
        /// InitializeSettings if that file exists, and is changed and saved by SetOptions. All
        /// three values are in seconds and are turned into milliseconds in CreateDownloader.
        /// </summary>
        private UpdateManagerSettings _settings = new UpdateManagerSettings();  //DownloadManagerの設定

        /// <summary>
        /// Owned list of known updates, looked up by Hash. AddModuleInformation attaches the
        /// UpdateBegin and UpdateEnd relays to each entry it adds, and every entry is disposed when
        /// it leaves the list.
        /// </summary>
        private List<ModuleInformation> _list = new List<ModuleInformation>();  //モジュール情報リスト

        // イベント
        private DownloadNothingEventHandler _downloadNothingEventHandler;
        /// <summary>
        /// These backing delegates sit behind the public events through custom add/remove
        /// accessors, and each is checked for null before it is raised.
        /// </summary>
        private ModuleDeletedEventHandler _moduleDeletedEventHandler;
        private DownloadErrorEventHandler _downloadErrorEventHandler;
        private StatusChangedEventHandler _statusChangedEventHandler;
        private InProgressEventHandler _inProgressEventHandler;
        private UpdateBeginEventHandler _updateBeginEventHandler;
        private UpdateEndEventHandler _updateEndEventHandler;

        // モジュール情報用
        private StatusChangedEventHandler _moduleStatusChanged;
        private InProgressEventHandler _moduleInProgress;

        /// <summary>
        /// Both separator styles are accepted, so CreateDir can trim and split paths written with
        /// either '\' or '/'.
        /// </summary>
        private static readonly char[] DIRECTORY_SEPARATOR_CHARS = { '\\', '/' };

        /// <summary>
        /// The order matters. The relay delegates exist before any entry is loaded, settings and
        /// proxy are ready before any Downloader is made, and folders are created before the local
        /// update data is read. The method returns true on every path; any exception from the steps
        /// propagates to the caller.
        /// </summary>
        public bool Initialize()
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Initialize", "enter");

            _moduleStatusChanged = new StatusChangedEventHandler(ModuleInformation_StatusChanged);
            _moduleInProgress = new InProgressEventHandler(ModuleInformation_InProgress);

            // If the settings file is missing, _settings keeps its built-in defaults and only the
            // logging reflects them.
            InitializeSettings();
            InitializeGlossary();
            InitializeWebProxy();
            InitializeFolders();
            LoadLocalUpdataInfo();

            foreach (ModuleInformation info in _list)
            {
                string logStr = string.Format("LocalUpdata: {0}", info.ToString());
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "Initialize", logStr);
            }
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Initialize", "leave");
            return true;
        }

        /// <summary>
        /// 設定の初期化。
        /// </summary>
        private void InitializeSettings()
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "InitializeSettings", "enter");

            // The settings file is machine-wide, under CommonApplicationData, and is the same file
            // that SetOptions writes.
            string path = Path.Combine(SettingsDirPath, SETTINGS_FILE_NAME);
            if (File.Exists(path))
            {
                _settings.Load(path);
            }
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "InitializeSettings", "path: {0}", path);
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "InitializeSettings", "MaximumRetries: {0}", _settings.MaximumRetries);
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "InitializeSettings", "RetryDelay: {0}", _settings.RetryDelay);
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "InitializeSettings", "RequestTimeout: {0}", _settings.RequestTimeout);
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "InitializeSettings", "leave");
        }

        /// <summary>
        /// 言語リソースの初期化。
        /// </summary>
        private void InitializeGlossary()
        {
            //言語はLanguageDictionaryからデフォルト取得
            LanguageDictionary langDictionary = LanguageDictionary.GetInstance();
            // Glossary is initialized with this default language ID, and the same ID is later
            // turned into a locale for the update utility in Execute.
            _language = langDictionary.GetDefaultLangID();
            Glossary.Initialize("updmgr", _language);
        }

        /// <summary>
        /// WEBプロキシの初期化。
        /// </summary>
        private void InitializeWebProxy()
        {
            // Any exception while reading the profile's proxy value leaves _proxy null, logs the
            // error, shows a message box and lets initialization continue.
            try
            {
                switch (_sharedProfile.ProxyValue)
                {
                    // WebRequest.DefaultWebProxy comes from the application configuration or,
                    // failing that, the system proxy settings.
                    case Proxy.InternatExplorer:
                        //アプリケーションコンフィグに依存
                        _proxy = WebRequest.DefaultWebProxy;
                        break;
                    case Proxy.NotProxy:
                        _proxy = null;
                        break;
                    // This case leaves _proxy as it already is.
                    case Proxy.SprcifiedProxy:
                        break;
                }
            }
            catch (Exception exp)
            {
                UpdateManagerCommon.Logger.Error(this.GetType().Name, "InitializeWebProxy", "Proxy設定取得時にエラーが発生したためProxyを使用せずに処理を継続", exp);
                _proxy = null;
                System.Windows.Forms.MessageBox.Show(Glossary.GetString((int)StringID.ID.STRID_UPDMGR_FAILED_TO_GET_PROXYSETTING),
                                                     ManagerMode.Title,
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// フォルダの初期化。
        /// </summary>
        private void InitializeFolders()
        {
            // CreateDir builds any missing parent folders, so all three bases exist before
            // anything is loaded, saved or downloaded into them.
            CreateDir(UpdateManagerCommon.SoftwareUpdataBasePath);
            CreateDir(UpdateManagerCommon.FirmwareUpdataBasePath);
            CreateDir(TemporaryPath);
        }

        /// <summary>
        /// ローカルのアップデート情報を読み込む。
        /// </summary>
        private void LoadLocalUpdataInfo()
        {
            // ソフトウェア用フォルダを取得
            LoadLocalUpdataInfo(UpdateManagerCommon.SoftwareUpdataBasePath);

            // ファームウェア用フォルダを取得
            string path = UpdateManagerCommon.FirmwareUpdataBasePath;
            // Firmware entries live one level deeper, as base\package\hash, so each package folder
            // is scanned in turn. Software entries sit directly under their base as base\hash.
            // This matches the layout written by SaveModuleInformation.
            if (Directory.Exists(path))
            {
                foreach (string subDir in Directory.GetDirectories(path))
                {
                    LoadLocalUpdataInfo(subDir);
                }
            }
        }

        /// <summary>
        /// Each immediate subfolder is treated as one saved entry. Folders for which
        /// ModuleInformation.Load returns null are skipped, and nothing checks for a hash that is
        /// already listed.
        /// </summary>
        private void LoadLocalUpdataInfo(string path)
        {
            if (Directory.Exists(path))
            {
                foreach (string subDir in Directory.GetDirectories(path))
                {
                    ModuleInformation info = ModuleInformation.Load(subDir);
                    if (info != null)
                    {
                        AddModuleInformation(info);
                    }
                }
            }
        }

        /// <summary>
        /// リソースの解放を行う。
        /// </summary>
        public void Dispose()
        {
            // Every listed entry is disposed before the list is cleared, because this class owns
            // the entries. Event handlers attached to them are not detached here.
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Dispose", "enter");

            foreach (ModuleInformation info in _list)
            {
                info.Dispose();
            }
            _list.Clear();

            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Dispose", "leave");
        }

        /// <summary>
        /// プロファイルパスを取得する(ODMS)。
        /// </summary>
        /// <returns>プロファイルパス</returns>
        private string GetProfilePathPro()
        {
            // The management mode is read from the install key. AllUserSettings gives
            // CommonApplicationData\...\<MachineName>.xml; every other mode gives roaming
            // ApplicationData\...\<UserName>.xml. A missing key or value throws inside the try,
            // and the method then returns an empty string.
            string profilePath = string.Empty;
            try
            {
                ManagementMode mngMode = (ManagementMode)Registry.LocalMachine.OpenSubKey(REG_DSSPLAYER_INSTALL).GetValue(REG_CONFIG_MANAGEMENT_MODE);

                switch (mngMode)
                {
                    case ManagementMode.AllUserSettings:
                        profilePath = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), APPLICATION_DATA_FOLDER_PATH), Environment.MachineName + USER_PROFILE_EXT);
                        break;
                    case ManagementMode.IndividualSettings:
                    case ManagementMode.SCP:
                    default:
                        profilePath = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), APPLICATION_DATA_FOLDER_PATH), Environment.UserName + USER_PROFILE_EXT);
                        break;
                }

            }
            catch (Exception)
            {
                //どうしようもない
            }
            return profilePath;
        }
    
        /// <summary>
        /// プロファイルパスを取得する(Std)。
        /// </summary>
        /// <returns>プロファイルパス</returns>
        private string GetProfilePathStd()
        {
            // Builds LocalApplicationData\...\<UserName>.xml for the standard edition. Any
            // exception yields an empty string.
            string profilePath = string.Empty;
            try
            {
                profilePath = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), APPLICATION_DATA_FOLDER_PATH_STD), Environment.UserName + USER_PROFILE_EXT);
             }
            catch (Exception)
            {
                //どうしようもない
            }
            return profilePath;
        }

        /// <summary>指定のレジストリにインストールキーがあるか判定</summary>
        private bool IsInstalled(string regKey)
        {
            // Only the existence of the key is tested; no value is read. An access error counts as
            // not installed.
            bool isInstall = false;
            try
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(regKey);
                if (reg != null)
                {
                    isInstall = true;
                    reg.Close();
                }
            }
            catch (Exception)
            {
                //どうしようもない
            }
            return isInstall;
        }

        /// <summary>指定したレジストリのインストールパスを取得</summary>
        private string GetInstallPath(string regKey)
        {
            // Returns an empty string when the key is missing or reading fails.
            // RegistryKey.GetValue returns null when the key exists but has no "Path" value, so
            // the result can also be null.
            string installPath = string.Empty;
            try
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(regKey);
                if (reg != null)
                {
                    installPath = (string)reg.GetValue(cPATH);
                }
            }
            catch (Exception)
            {
                //どうしようもない
            }
            return installPath;
        }

        #region プロパティ

        /// <summary>
        /// モジュール情報リストを取得する。
        /// </summary>
        public List<ModuleInformation> ModuleList
        {
            // Returns the live list itself rather than a copy, so changes made by a caller change
            // the model's state.
            get { return _list; }
        }

        /// <summary>
        /// アップデートが存在するか。
        /// </summary>
        public bool HasUpdata
        {
            // True whenever any entry is listed, whatever its status, including entries loaded
            // from disk at start-up.
            get { return _list.Count != 0; }

        }

        /// <summary>
        /// ダウンロード中の項目があるか。
        /// </summary>
        public bool IsDownloading
        {
            get
            {
                // Stops at the first entry whose Status is Downloading.
                foreach (ModuleInformation info in _list)
                {
                    if (info.Status == ModuleStatus.Downloading)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 実行中の項目があるか。
        /// </summary>
        public bool IsExecuting
        {
            get
            {
                foreach (ModuleInformation info in _list)
                {
                    if (info.IsExecuting)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// SOLLATRAPlayerが動作中か
        /// </summary>
        public bool IsAppRunning
        {
            get
            {
                // Named mutexes that the player processes are checked against. Constructing a
                // Mutex here either opens the existing one or creates a new one.
                bool isRunning = false;

                //オリジナルのミューテックス名称のため強制クローズは不可
                using (Mutex procCheckMx = new Mutex(false, "MINOZA-DICTATION"))       //排他制御用
                using (Mutex transCheckMx = new Mutex(false, "TRANSCRIPTION_MUTEX"))    //トランスクリプション排他制御用
                {
                    try
                    {
                        // WaitOne(0) returns false at once when another holder owns the mutex,
                        // which counts as running. Because of ||, the second mutex is only tried
                        // when the first one was acquired. An exception, such as
                        // AbandonedMutexException, leaves the result false.
                        isRunning = !procCheckMx.WaitOne(0, false) || !transCheckMx.WaitOne(0, false);
                    }
                    catch (Exception)
                    {
                        //エラーが起きても処理中止にしない
                    }
                }
                return isRunning;
            }
        }

        /// <summary>
        /// 最大の試行回数を取得する。
        /// </summary>
        public int MaximumRetries
        {
            // These three properties pass the values from _settings through unchanged, in seconds.
            get { return _settings.MaximumRetries; }

        }

        /// <summary>
        /// リトライ待ち時間を取得する。
        /// </summary>
        public int RetryDelay
        {
            get { return _settings.RetryDelay; }
        }

        /// <summary>
        /// ダウンロードのタイムアウト時間を取得する。
        /// </summary>
        public int RequestTimeout
        {
            get { return _settings.RequestTimeout; }
        }
        #endregion


        #region イベント
        public event DownloadNothingEventHandler DownloadNothing
        {
            add { _downloadNothingEventHandler += value; }
            remove { _downloadNothingEventHandler -= value; }
        }

        /// <summary>
        /// モジュール情報削除時のイベント。
        /// </summary>
        public event ModuleDeletedEventHandler ModuleDeleted
        {
            add { _moduleDeletedEventHandler += value; }
            remove { _moduleDeletedEventHandler -= value; }
        }

        /// <summary>
        /// ダウンロード時のエラーを通知するイベント。
        /// </summary>
        public event DownloadErrorEventHandler DownloadError
        {
            add { _downloadErrorEventHandler += value; }
            remove { _downloadErrorEventHandler -= value; }
        }

        /// <summary>
        /// ステータス変更時のイベント。
        /// </summary>
        public event StatusChangedEventHandler StatusChanged
        {
            add { _statusChangedEventHandler += value; }
            remove { _statusChangedEventHandler -= value; }
        }

        /// <summary>
        /// ダウンロード進捗の変更時のイベント。
        /// </summary>
        public event InProgressEventHandler InProgress
        {
            add { _inProgressEventHandler += value; }
            remove { _inProgressEventHandler -= value; }
        }

        /// <summary>
        /// アップデータ実行開始時のイベント。
        /// </summary>
        public event UpdateBeginEventHandler UpdateBegin
        {
            add { _updateBeginEventHandler += value; }
            remove { _updateBeginEventHandler -= value; }
        }

        /// <summary>
        /// アップデータ実行終了時のイベント。
        /// </summary>
        public event UpdateEndEventHandler UpdateEnd
        {
            add { _updateEndEventHandler += value; }
            remove { _updateEndEventHandler -= value; }
        }
        #endregion


        #region プロパティ（パスや実行ファイルに関連）
        /// <summary>
        /// テストモードであるか。
        /// </summary>
        public bool IsTestMode
        {
            // Reads the process command line on each call; nothing is cached.
            get { return HasSwitch(TEST_MODE_SWITCH); }
        }

        /// <summary>
        /// アップデート完了後に自動で閉じるまでの時間(秒)。
        /// </summary>
        public int SelfCloseTimeout
        {
            get
            {
                // Takes the argument that follows "-t". For example, "-t 30" gives 30 and "-t abc"
                // makes Convert.ToInt32 throw, so the default 10 is used. A missing switch, or
                // "-t" as the last argument, gives an empty string and also 10. Negative numbers
                // such as "-t -5" pass through as -5.
                String strTimeout = GetArg(SELF_CLOSE_TIMEOUT_SWITCH);
                if (strTimeout.Length == 0)
                {
                    return SELF_CLOSE_TIMEOUT_DEFAULT;
                }
                try
                {
                    return Convert.ToInt32(strTimeout);
                }
                catch (Exception)
                {
                    //どうしようもない
                }
                return SELF_CLOSE_TIMEOUT_DEFAULT;
            }
        }

        /// <summary>
        /// テンポラリパスを取得する。
        /// <para>テンポラリファイルは予期せず消える場合がある。</para>
        /// </summary>
        private string TemporaryPath
        {
            // The remote XML listing is downloaded here by FindRemoteUpdata and deleted again
            // afterwards.
            get { return Path.Combine(System.IO.Path.GetTempPath(), UPDATEMANAGER_FOLDER_PATH); }
        }



        /// <summary>スタイルシートファイルパス</summary>
        private string SheetFilePath
        {
            // Both paths are relative to _installPath, so they depend on what that field holds
            // when they are read.
            get { return Path.Combine(_installPath, cSTYLESHEET_PATH); }
        }

        /// <summary>
        /// アップデートユーティリティのパスを取得する。
        /// </summary>
        private string UpdateUtilPath
        {
            get { return Path.Combine(_installPath, cUPDATE_UTIL_EXE); }
        }

        /// <summary>
        /// 設定ファイルのディレクトリパスを取得する。
        /// </summary>
        private string SettingsDirPath
        {
            // Machine-wide folder shared by InitializeSettings and SetOptions for settings.xml.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), UPDATEMANAGER_FOLDER_PATH); }
        }
        #endregion




        /// <summary>
        /// ホスト終了前の状態を復元する
        /// </summary>
        public void Restore()
        {
            // NormalizeList runs first so the statuses reported below are the ones after
            // normalization. Entries are then reported grouped by status: every Completed one,
            // then Suspended, Failed and Downloading, each with failCount 0 and end false.
            // Statuses outside these four are not reported.
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Restore", "enter");
            ModuleInformation.NormalizeList(_list);
            // コンプリートした項目を通知する。
            ModuleStatus[] statusOrder = { ModuleStatus.Completed, ModuleStatus.Suspended, ModuleStatus.Failed, ModuleStatus.Downloading };
            foreach (ModuleStatus status in statusOrder)
            {
                foreach (ModuleInformation info in _list)
                {
                    if (info.Status == status)
                    {
                        if (_statusChangedEventHandler != null)
                        {
                            _statusChangedEventHandler(info, info.Status, 0, false);
                        }
                    }
                }
            }

            // ダウンロード中の項目を再開する。
            foreach (ModuleInformation info in _list)
            {
                if (info.Status == ModuleStatus.Downloading)
                {
                    ExecuteDownload(info);
                }
            }

            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Restore", "leave");
        }


        /// <summary>
        /// アップデートを確認する。
        /// </summary>
        /// <param name="packageName">パッケージ名。</param>
        /// <param name="moduleName">モジュール名。</param>
        /// <param name="managementType">管理種類。</param>
        /// <param name="currentVersion">現在のバージョン。</param>
        /// <param name="updateInfoUri">アップデート情報のURI。</param>
        /// <param name="showConfirm">アップデートキャンセル確認ダイアログ表示フラグ</param>
        /// <param name="autoCheck">自動チェックの場合true</param>
        /// <returns>アップデートが見つかればtrueを返す。</returns>
        public bool CheckUpdate(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, bool showConfirm, bool autoCheck)
        {
            // Exceptions from FindRemoteUpdata, such as an invalid URI string, are not caught here
            // and reach the caller.
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "CheckUpdate", "enter(packageName = '{0}', moduleName = '{1}', managementType = '{2}', currentVersion = '{3}', updateInfoUri = '{4}', showConfirm = '{5}')", packageName, moduleName, managementType, currentVersion, updateInfoUri, showConfirm);

            WebExceptionStatus webExpStatus = WebExceptionStatus.Success;

            ModuleInformation info = FindRemoteUpdata(packageName, moduleName, managementType, currentVersion, updateInfoUri, out webExpStatus);
            // True means a candidate was found, but a failed ExecuteDownload still turns the
            // return value to false. In that case DownloadError is not raised; ExecuteDownload has
            // already shown its own message.
            bool result = info != null;

            if (result)
            {
                // ダウンロードに失敗すれば - 
                if (!ExecuteDownload(info))
                {
                    UpdateManagerCommon.Logger.Error(this.GetType().Name, "CheckUpdate", "ExecuteDownload() Error");
                    return false;
                }
            }
            else
            {
                // Raised only when no candidate was found. The status is Success when the listing
                // downloaded but held no matching entry, or the Downloader's failure status when
                // the listing itself could not be fetched.
                if (_downloadErrorEventHandler != null)
                {
                    _downloadErrorEventHandler(webExpStatus, autoCheck);
                }
            }

            UpdateManagerCommon.Logger.Info(this.GetType().Name, "CheckUpdate", "leave");
            return result;
        }

        /// <summary>
        /// ダウンロードを中断する。
        /// </summary>
        /// <param name="hash">ハッシュ値。</param>
        public void Suspend(string hash)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Suspend", "enter (hash = '{0}')", hash);
            // An unknown hash is ignored. Otherwise the entry's own BeginSuspend handles the
            // request.
            ModuleInformation info = GetModuleInformation(hash);
            if (info != null)
            {
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "Suspend", "info: {0}", info.ToString());
                info.BeginSuspend();
            }
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Suspend", "leave");
        }

        /// <summary>
        /// ダウンロードを再開する。
        /// </summary>
        /// <param name="hash">ハッシュ値。</param>
        public void Resume(string hash)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Resume", "enter (hash = '{0}')", hash);
            // Goes through ExecuteDownload, so the entry is saved again and a new Downloader is
            // created with the current settings.
            ModuleInformation info = GetModuleInformation(hash);
            if (info != null)
            {
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "Resume", "info: {0}", info.ToString());
                ExecuteDownload(info);
            }
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Resume", "leave");
        }

        /// <summary>
        /// 再試行する。
        /// </summary>
        /// <param name="hash">ハッシュ値。</param>
        public void Retry(string hash)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Retry", "enter (hash = '{0}')", hash);
            ModuleInformation info = GetModuleInformation(hash);
            if (info != null)
            {
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "Retry", "info: {0}", info.ToString());
                // The entry's state is reset first, so the download that follows starts from that
                // reset state.
                info.Reset();
                ExecuteDownload(info);
            }
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Retry", "leave");
        }

        /// <summary>
        /// 更新を実行する。
        /// </summary>
        /// <param name="hash">実行するアップデートのハッシュ値。</param>
        /// <param name="requestAppPath">呼出し元アプリケーションパス</param>
        /// <param name="sollatraRestartSwitch">再起動の実行コマンド</param>
        public void Execute(string hash, string requestAppPath, string sollatraRestartSwitch)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Execute", "enter (hash = '{0}', restartPath = '{1}')", hash, requestAppPath);
            ModuleInformation info = GetModuleInformation(hash);
            if (info != null)
            {
                // Uses the language chosen at start-up, or ENU when none was set, and passes that
                // language's LocaleID to the update utility as text.
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "Execute", "info: {0}", info.ToString());
                //UpdataUtilにロケールIDを引き渡す
                string checkLangID = string.IsNullOrEmpty(_language) ? LanguageDictionary.ENU : _language;
                LanguageInfo langInfo = LanguageDictionary.GetInstance().GetLanguageInfo(checkLangID);
                info.ExecuteForDownloadManager(requestAppPath, sollatraRestartSwitch, langInfo.LocaleID.ToString());
            }
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Execute", "leave");
        }

        /// <summary>
        /// 更新を実行する。
        /// </summary>
        /// <param name="updataPath">実行するアップデートフォルダのパス。</param>
        /// <param name="requestAppPath">呼出し元アプリケーションパス。</param>
        /// <param name="sollatraRestartSwitch">再起動の実行コマンド。</param>
        public void ExecutePath(string updataPath, string requestAppPath, string sollatraRestartSwitch)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "ExecutePath", "enter (updataPath = '{0}', restartPath = '{1}')", updataPath, requestAppPath);
            string hash = string.Empty;
            // The entry is loaded from the folder only to learn its hash, and this temporary copy
            // is disposed straight away. The update then runs through Execute on the matching
            // entry in _list, so a folder whose hash is not listed runs nothing.
            ModuleInformation info = ModuleInformation.Load(updataPath);
            if (info != null)
            {
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "ExecutePath", "info: {0}", info.ToString());
                hash = info.Hash;
                info.Dispose();
            }

            if (0 < hash.Length)
            {
                Execute(hash, requestAppPath, sollatraRestartSwitch);
            }

            UpdateManagerCommon.Logger.Info(this.GetType().Name, "ExecutePath", "leave");
        }

        /// <summary>
        /// アップデート取得情報を削除する。
        /// </summary>
        /// <param name="hash">ハッシュ値。</param>
        public void Delete(string hash)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Delete", "enter (hash = '{0}')", hash);
            // An entry that is Downloading is left alone and no event is raised. Otherwise its
            // folder is deleted, it is removed and disposed, and ModuleDeleted receives the hash
            // as the caller passed it.
            ModuleInformation info = GetModuleInformation(hash);

            if (info != null)
            {
                if (info.Status != ModuleStatus.Downloading)
                {
                    UpdateManagerCommon.Logger.Info(this.GetType().Name, "Delete", "module: {0}", info.ToString());
                    RemoveModuleInformation(info.Hash);
                    if (_moduleDeletedEventHandler != null)
                    {
                        _moduleDeletedEventHandler(hash);
                    }
                }
            }
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "Delete", "leave");
        }

        /// <summary>
        /// ハッシュ値からモジュール情報を取得する。
        /// </summary>
        /// <param name="hash">モジュール情報を取得するハッシュ値。</param>
        /// <returns>指定したハッシュ値を持つモジュール情報。見つからなければnull。</returns>
        public ModuleInformation GetModuleInformation(string hash)
        {
            // The input is upper-cased and then compared exactly with each stored Hash. For
            // example, "ab12" becomes "AB12" and matches only a stored "AB12". The first match is
            // returned, and a null hash throws.
            hash = hash.ToUpper();
            foreach (ModuleInformation info in _list)
            {
                if (info.Hash.Equals(hash))
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// オプションを設定する。
        /// </summary>
        /// <param name="maximumRetries">最大の試行回数。</param>
        /// <param name="retryDelay">リトライ待ち時間(秒)。</param>
        /// <param name="requestTimeout">ダウンロードのタイムアウト時間(秒)</param>
        public void SetOptions(int maximumRetries, int retryDelay, int requestTimeout)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "SetOptions", "enter (maximumRetries = '{0}', retryDelay = '{1}', requestTimeout = '{2}')", maximumRetries, retryDelay, requestTimeout);

            // Values are in seconds and take effect for Downloaders created afterwards.
            // Downloaders already running keep the values they copied when they were built. The
            // new values are then written to the machine-wide settings file.
            _settings.MaximumRetries = maximumRetries;
            _settings.RetryDelay = retryDelay;
            _settings.RequestTimeout = requestTimeout;
            CreateDir(SettingsDirPath);
            string path = Path.Combine(SettingsDirPath, SETTINGS_FILE_NAME);
            _settings.Save(path);

            UpdateManagerCommon.Logger.Info(this.GetType().Name, "SetOptions", "leave");
        }
        /// <summary>
        /// アセンブリのバージョンを取得する。
        /// </summary>
        /// <returns>アセンブリのバージョン。</returns>
        public string GetAssemblyVersion(ModuleInformation info)
        {
            // The version comes only from the registry: the transcription module key if it exists,
            // otherwise the dictation module key. The result is empty if neither key exists.
            string mainExecPath = string.Empty;

            if (IsInstalled(REG_TRANSCRIPTION_MODULE_INSTALL))
            {
                // ソフトウェアの場合はレジストリ値
                mainExecPath = REG_TRANSCRIPTION_MODULE_INSTALL;
            }
            else if (IsInstalled(REG_DICTATION_MODULE_INSTALL))
            {
                // ソフトウェアの場合はレジストリ値
                mainExecPath = REG_DICTATION_MODULE_INSTALL;
            }

            // バージョン取得
            string version = string.Empty;
            if (mainExecPath.Length > 0)
            {
                using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(mainExecPath))
                {
                    // The "Version" value is cast to string, so a missing value gives null.
                    version = (string)reg.GetValue(REG_VERSION);
                }
            }

            return version;
        }

        /// <summary>
        /// モジュールのステータス変化を親へ伝搬する。
        /// </summary>
        private void ModuleInformation_StatusChanged(ModuleInformation info, ModuleStatus status, int failCount, Boolean end)
        {
            // When a module reports its end, its progress and status relays are detached so it
            // stops reaching this class. The UpdateBegin and UpdateEnd relays stay attached. The
            // final status is still forwarded below.
            if (end)
            {
                info.InProgress -= _moduleInProgress;
                info.StatusChanged -= _moduleStatusChanged;
            }

            if (_statusChangedEventHandler != null)
            {
                _statusChangedEventHandler(info, status, failCount, end);
            }
        }

        /// <summary>
        /// モジュールのダウンロード進捗変化を親へ伝搬する。
        /// </summary>
        private void ModuleInformation_InProgress(ModuleInformation info, int progress, long curSize, long totalSize)
        {
            // Forwards progress unchanged: percentage, current bytes and total bytes.
            if (_inProgressEventHandler != null)
            {
                _inProgressEventHandler(info, progress, curSize, totalSize);
            }
        }

        /// <summary>
        /// モジュールがアップデート実行を開始したことを親へ伝搬する。
        /// </summary>
        private void ModuleInformation_UpdateBegin(ModuleInformation info, String restartPath)
        {
            // The begin and end relays are attached to every entry by AddModuleInformation and
            // only forward their arguments.
            if (_updateBeginEventHandler != null)
            {
                _updateBeginEventHandler(info, restartPath);
            }
        }

        /// <summary>
        /// モジュールがアップデート実行を終了したことを親へ伝搬する。
        /// </summary>
        private void ModuleInformation_UpdateEnd(ModuleInformation info, String restartPath, int exitCode)
        {
            if (_updateEndEventHandler != null)
            {
                _updateEndEventHandler(info, restartPath, exitCode);
            }
        }

        /// <summary>
        /// Attached to every Downloader by CreateDownloader, so errors from listing downloads and
        /// from module downloads are both logged here. It only logs and never changes status.
        /// </summary>
        private void Downloader_Error(Downloader sender, int failCount, Exception ex)
        {
            UpdateManagerCommon.Logger.Error(typeof(Downloader).Name, "DownloadCore", string.Empty, ex);
            if (sender != null)
            {
                UpdateManagerCommon.Logger.Error(typeof(Downloader).Name, "DownloadCore", "URI: '{0}'", sender.URI);
                UpdateManagerCommon.Logger.Error(typeof(Downloader).Name, "DownloadCore", "Path: '{0}'", sender.Path);
                UpdateManagerCommon.Logger.Error(typeof(Downloader).Name, "DownloadCore", "failCount: {0}", failCount);
            }
        }
        /// <summary>
        /// アップデート取得情報を取得する。
        /// </summary>
        /// <param name="packageName">パッケージ名</param>
        /// <param name="moduleName">モジュール名</param>
        /// <param name="managementType">管理種別</param>
        /// <param name="currentVersion">現在のバージョン</param>
        /// <param name="updateInfoUri">アップデート情報のURI</param>
        /// <param name="webExpStatus">アップデート情報取得中エラー(Unicodeパスの未対応分)</param>
        /// <returns>アップデート取得情報</returns>
        private ModuleInformation FindRemoteUpdata(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, out WebExceptionStatus webExpStatus)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "FindRemoteUpdata", "enter (packageName = '{0}', moduleName = '{1}', managementType = '{2}', currentVersion = '{3}', updateInfoUri = '{4}')", packageName, moduleName, managementType, currentVersion, updateInfoUri);
            // Both sides of the version comparison are ulong values from ModuleInformation, so the
            // comparison is numeric rather than textual.
            ulong version = ModuleInformation.VersionStringToInt(currentVersion);
            ModuleInformation foundInfo = null;

            FileInfo xmlFileInfo = null;

            webExpStatus = WebExceptionStatus.Success;

            try
            {
                Uri uri = new Uri(updateInfoUri);
                // The local copy is named after the last segment of the URI. For example, a URI
                // ending in /list.xml is saved as list.xml inside TemporaryPath.
                xmlFileInfo = new FileInfo(Path.Combine(TemporaryPath, Path.GetFileName(uri.AbsoluteUri)));

                // Any earlier copy is removed first, so a failed download cannot leave an old
                // listing behind to be parsed.
                ForceDeleteFile(xmlFileInfo.FullName);

                using (Downloader downloader = CreateDownloader(xmlFileInfo.FullName, updateInfoUri))
                {
                    // Join blocks until the download thread finishes, so this lookup is
                    // synchronous for the caller.
                    downloader.BeginDownload();
                    downloader.Join();
                    webExpStatus = downloader.DownloadExceptionStatus;
                }

                // FileInfo caches file state from when it was created, so Refresh is needed to see
                // the newly downloaded file.
                xmlFileInfo.Refresh();
                // A missing or zero-length file skips parsing and makes the method return null.
                if (xmlFileInfo.Exists && xmlFileInfo.Length != 0)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, loading the document fetches no external DTDs or entities.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(xmlFileInfo.FullName);

                    // The entries are filtered by package, module and management type inside
                    // CreateList.
                    List<ModuleInformation> list = ModuleInformation.CreateList(xmlDoc, packageName, moduleName, managementType, true);
                    foreach (ModuleInformation info in list)
                    {
                        UpdateManagerCommon.Logger.Info(this.GetType().Name, "FindRemoteUpdata", "module: {0}", info.ToString());
                        // ソフトウェアは現在と同じバージョンでも良い(修正バージョンかもしれないため)
                        ulong infoVersion = info.ModuleVersion;
                        // A remote entry whose version is the current version or newer is taken.
                        // The newest is returned; of equal ones, the last in the listing.
                        if (version <= infoVersion)
                        {
                            // Example: with the current version at 5 and entries 4, 6 and 6, the 4
                            // is skipped, the first 6 is taken and raises the bar to 6, and the
                            // second 6 also passes <= and replaces it.
                            version = infoVersion;
                            foundInfo = info;
                        }
                    }
                }
            }
            finally
            {
                // Runs even when downloading or parsing throws, so the temporary listing is always
                // deleted; the exception still propagates.
                if (xmlFileInfo != null && xmlFileInfo.Exists)
                {
                    xmlFileInfo.Delete();
                }
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "FindRemoteUpdata", "leave");
            }
            return foundInfo;
        }

        /// <summary>
        /// ダウンロードを実行する。
        /// </summary>
        /// <param name="info">実行するモジュール情報。</param>
        private bool ExecuteDownload(ModuleInformation info)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "ExecuteDownload", "enter");
            if (info != null)
            {
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "ExecuteDownload", "module: {0}", info.ToString());
            }

            // When an entry with the same hash is already listed and is not Equal to the new one,
            // the new object is disposed and the listed one is used. This keeps a hash from being
            // added twice through this path.
            ModuleInformation preInfo = GetModuleInformation(info.Hash);
            if (preInfo != null && !preInfo.Equals(info))
            {
                // 既に存在するモジュール情報があれば、そっちを使う
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "ExecuteDownload", "info = found");
                info.Dispose();
                info = preInfo;
            }

            try
            {
                // The entry is saved before it is added, so if saving throws, the entry never
                // reaches the list.
                SaveModuleInformation(info);

                if (preInfo == null)
                {
                    AddModuleInformation(info);
                }

                // If starting the download throws after the entry was added, the entry stays
                // listed and is not disposed.
                BeginDownload(info);
            }
            catch (Exception exp)
            {
                // On failure the user is shown a message and false is returned, and CheckUpdate
                // passes that false on.
                UpdateManagerCommon.Logger.Error(this.GetType().Name, "ExecuteDownload", "Exception"+exp.Message);
                System.Windows.Forms.MessageBox.Show(Glossary.GetString((int)StringID.ID.STRID_UPDMGR_DOWNLOAD_EXCEPTION),
                                                     ManagerMode.Title,
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Error);
                // An item that is in the list stays there, so it is not disposed.
                if (info != null && !_list.Contains(info))
                {
                    info.Dispose();
                }
                return false;
            }
            finally
            {
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "ExecuteDownload", "leave");
            }

            return true;
        }

        /// <summary>
        /// モジュール情報を保存する。
        /// </summary>
        /// <param name="info">保存するモジュール情報。</param>
        private void SaveModuleInformation(ModuleInformation info)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "SaveModuleInformation", "enter");
            if (info != null)
            {
                UpdateManagerCommon.Logger.Info(this.GetType().Name, "SaveModuleInformation", "info {0}", info.ToString());
            }

            string dirPath = string.Empty;
            // Software entries are saved as SoftwareBase\hash and firmware entries as
            // FirmwareBase\package\hash, the same layout the loaders scan. If neither flag is set,
            // dirPath stays empty and Directory.CreateDirectory throws, which ExecuteDownload
            // catches.
            if (info.IsSoftwareUpdata)
            {
                // ソフトウェアの場合、ソフトウェアアップデート用のフォルダパスを取得する。
                dirPath = Path.Combine(UpdateManagerCommon.SoftwareUpdataBasePath, info.Hash);
            }
            else if (info.IsFirmwareUpdata)
            {
                // ファームウェアの場合、パッケージの下にハッシュ値のフォルダパスを取得する。
                dirPath = Path.Combine(UpdateManagerCommon.FirmwareUpdataBasePath, info.PackageName);
                dirPath = Path.Combine(dirPath, info.Hash);
            }

            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            info.Save(dirPath);

            UpdateManagerCommon.Logger.Info(this.GetType().Name, "SaveModuleInformation", "leave");
        }

        /// <summary>
        /// ダウンロードを開始する。
        /// </summary>
        /// <param name="info">モジュール情報。</param>
        private void BeginDownload(ModuleInformation info)
        {
            // This Downloader gets no URI or Path here; Tag links it to its entry. The relays are
            // attached before the download starts so that early status and progress events are not
            // lost.
            Downloader downloader = CreateDownloader();
            downloader.Tag = info;
            info.StatusChanged += _moduleStatusChanged;
            info.InProgress += _moduleInProgress;
            info.BeginDownload(downloader);
        }

        /// <summary>
        /// モジュール情報を削除する。
        /// </summary>
        /// <param name="hash">モジュール情報のハッシュ値。</param>
        private void RemoveModuleInformation(string hash)
        {
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "RemoveModuleInformation", "enter (hash = '{0}')", hash);
            // Only the first entry with this exact hash is removed.
            for (int i = 0; i < _list.Count; ++i)
            {
                ModuleInformation info = _list[i];
                if (info.Hash == hash)
                {
                    string dir = info.DirPath;
                    // Failure to delete the folder is ignored, so the entry is still removed from
                    // the list and disposed.
                    try
                    {
                        if (dir.Length > 0 && Directory.Exists(dir))
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(dir);
                            dirInfo.Delete(true);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    UpdateManagerCommon.Logger.Info(this.GetType().Name, "RemoveModuleInformation", "module: {0}", info.ToString());
                    _list.RemoveAt(i);
                    info.Dispose();
                    break;
                }
            }
            UpdateManagerCommon.Logger.Info(this.GetType().Name, "RemoveModuleInformation", "leave");
        }


        /// <summary>
        /// リストにモジュール情報を追加する
        /// </summary>
        /// <param name="info">追加するモジュール情報</param>
        private void AddModuleInformation(ModuleInformation info)
        {
            // 自分が取得したときのためのイベントセット
            info.UpdateBegin += ModuleInformation_UpdateBegin;
            // Every listed entry gets the begin and end relays here. No duplicate check is made,
            // so callers must avoid adding a hash twice.
            info.UpdateEnd += ModuleInformation_UpdateEnd;

            _list.Add(info);
        }

        /// <summary>
        /// ダウンロードオブジェクトを生成する。
        /// </summary>
        /// <returns>ダウンロードオブジェクト。</returns>
        private Downloader CreateDownloader()
        {
            // Settings in seconds become milliseconds. For example, RequestTimeout 30 gives 30000
            // for both the request and read/write timeouts, and RetryDelay 5 gives 5000. Values
            // above about 2147483 seconds overflow int when multiplied.
            Downloader downloader = new Downloader();
            downloader.Proxy = _proxy;
            downloader.RequestTimeout = _settings.RequestTimeout * 1000;
            downloader.ReadWriteTimeout = _settings.RequestTimeout * 1000;
            downloader.RetryCount = _settings.MaximumRetries;
            downloader.RetryDelay = _settings.RetryDelay * 1000;
            downloader.DownloaderError += Downloader_Error;
            return downloader;
        }

        /// <summary>
        /// ダウンロードオブジェクトを生成する。
        /// </summary>
        /// <param name="localPath">保存先のパス。</param>
        /// <param name="remoteUri">アップデート情報ファイルのURI。</param>
        /// <returns>ダウンロードオブジェクト。</returns>
        private Downloader CreateDownloader(string localPath, string remoteUri)
        {
            // Used for the listing download, where the source and target are known in advance.
            // Module downloads use the plain overload.
            Downloader downloader = CreateDownloader();
            downloader.URI = remoteUri;
            downloader.Path = localPath;
            return downloader;
        }

        /// <summary>
        /// 再帰的にディレクトリを作成する。
        /// </summary>
        /// <param name="path">作成するフォルダのパス。</param>
        private void CreateDir(string path)
        {
            // Walks up the path by recursion: the trailing separators are trimmed, the parent is
            // created first, and then this folder is created. The recursion stops at the first
            // existing ancestor, or when no separator remains after position 0.
            if (!Directory.Exists(path))
            {
                path = path.TrimEnd(DIRECTORY_SEPARATOR_CHARS);
                int index = path.LastIndexOfAny(DIRECTORY_SEPARATOR_CHARS);
                if (index > 0)
                {
                    String parent = path.Substring(0, index);
                    CreateDir(parent);
                }
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// 読み取り専用を解除した上でファイルを削除する。
        /// </summary>
        /// <param name="path">削除するファイルのパス。</param>
        private void ForceDeleteFile(String path)
        {
            // The read-only flag is cleared first so that Delete can remove the file. Errors in
            // either step are swallowed, so the caller always carries on.
            FileInfo info = new FileInfo(path);
            try
            {
                if (info.Exists && info.IsReadOnly)
                {
                    info.IsReadOnly = false;
                }
            }
            catch (Exception)
            {
                // そんなときもあるさ
            }

            try
            {
                if (info.Exists)
                {
                    info.Delete();
                }
            }
            catch (Exception)
            {
                // そんなときもあるさ↑
            }
        }

        /// <summary>
        /// スイッチがあるか判定する。
        /// </summary>
        /// <param name="sw">スイッチ</param>
        /// <returns>スイッチがあるか：true あるか：false</returns>
        private bool HasSwitch(String sw)
        {
            // The first element of GetCommandLineArgs is the program path, and it is compared like
            // any other element.
            foreach (String arg in Environment.GetCommandLineArgs())
            {
                if (arg.Equals(sw))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 指定したスイッチの次の引数を取得する。
        /// </summary>
        /// <param name="sw">探すスイッチ。</param>
        /// <returns>指定したスイッチの次の引数。みつからなければstring.Empty。</returns>
        private String GetArg(String sw)
        {
            // Returns the argument right after the first occurrence of the switch. For example,
            // "-t 15" gives "15". If the switch is the last argument or is absent, the result is
            // an empty string.
            bool prev = false;
            String found = string.Empty;
            foreach (String arg in Environment.GetCommandLineArgs())
            {
                if (prev)
                {
                    found = arg;
                    break;
                }
                if (arg.Equals(sw))
                {
                    prev = true;
                    continue;
                }
            }
            return found;
        }
    }
}
