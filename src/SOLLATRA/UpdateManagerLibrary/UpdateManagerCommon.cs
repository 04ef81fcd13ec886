using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;
using SOLLATRA.SOLLATRALogger;

namespace SOLLATRA.UpdateManagerLibrary
{
    /// <summary>
    /// UpdateManager共通処理
    /// </summary>
    public static class UpdateManagerCommon
    {
        /// <summary>
        /// Another program reaches the server at ipc://UpdateManager{id}/UpdateManager.
        /// </summary>
        private const string CHANNEL_NAME = "UpdateManager";
        private const string OBJECT_URI = "UpdateManager";

        private static readonly string BasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "UpdateManager");

        private static IpcChannel _channel;
        private static ClientSponsor _sponsor;

        private static readonly ISollatraLog _logger = new SollatraLog(Path.Combine(BasePath, "UpdateManager.log"), LevelType.LevelInfo);

        /// <summary>
        /// The one logger of the program, writing to UpdateManager.log in the base folder.
        /// </summary>
        public static ISollatraLog Logger
        {
            get { return _logger; }
        }

        /// <summary>
        /// ソフトウェアアップデートの保存先
        /// </summary>
        public static string SoftwareUpdataBasePath
        {
            get { return Path.Combine(BasePath, "Softwares"); }
        }

        /// <summary>
        /// ファームウェアアップデートの保存先
        /// </summary>
        public static string FirmwareUpdataBasePath
        {
            get { return Path.Combine(BasePath, "Firmwares"); }
        }

        /// <summary>
        /// Publishes the server over an IPC channel named after the id, its lease renewed by a
        /// sponsor for as long as it is published. False when the channel can't be had, as when
        /// another instance holds it.
        /// </summary>
        public static bool InitializeServer(IUpdateManager server, string id)
        {
            try
            {
                IpcChannel channel = new IpcChannel(CHANNEL_NAME + id);
                ChannelServices.RegisterChannel(channel, false);
                RemotingServices.Marshal((MarshalByRefObject)server, OBJECT_URI, typeof(IUpdateManager));
                _sponsor = new ClientSponsor();
                _sponsor.Register((MarshalByRefObject)server);
                _channel = channel;
                return true;
            }
            catch (Exception exp)
            {
                Logger.Error(typeof(UpdateManagerCommon).Name, "InitializeServer", "server not started", exp);
                return false;
            }
        }

        public static void UninitializeServer(IUpdateManager server)
        {
            // The sponsor leaves the lease first: once disconnected, the server has no lease.
            if (_sponsor != null)
            {
                _sponsor.Close();
                _sponsor = null;
            }
            RemotingServices.Disconnect((MarshalByRefObject)server);
            if (_channel != null)
            {
                ChannelServices.UnregisterChannel(_channel);
                _channel = null;
            }
        }
    }
}
