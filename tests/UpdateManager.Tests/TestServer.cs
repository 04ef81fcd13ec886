using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateManager.Tests
{
    /// <summary>
    /// An HttpListener on 127.0.0.1 serving byte arrays by path; it answers Range requests with 206
    /// unless told not to, can send its bodies slowly, and keeps the Range headers it got.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly List<string> Ranges = new List<string>();
        public bool HonourRange = true;
        public int ChunkDelay;
        public string Prefix { get; private set; }

        public TestServer()
        {
            Prefix = string.Format("http://127.0.0.1:{0}/", FreePort());
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string Sha256(byte[] data)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                return BitConverter.ToString(sha256.ComputeHash(data)).Replace("-", string.Empty);
            }
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "umtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// One listing entry in the format that ModuleInformation.CreateList reads.
        /// </summary>
        public static string Module(string package, string module, string managementType, string version, string type, string uri, long size, string hash)
        {
            return string.Format("<module><packageName>{0}</packageName><moduleName>{1}</moduleName><managementType>{2}</managementType>"
                + "<version>{3}</version><type>{4}</type><deviceType /><dcp>false</dcp><uri>{5}</uri><size>{6}</size><hash>{7}</hash></module>",
                package, module, managementType, version, type, uri, size, hash);
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string range = context.Request.Headers["Range"];
            lock (Ranges)
            {
                Ranges.Add(range);
            }
            byte[] data;
            if (!Files.TryGetValue(context.Request.Url.AbsolutePath, out data))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            int start = 0;
            if (range != null && HonourRange)
            {
                start = int.Parse(range.Substring("bytes=".Length).TrimEnd('-'));
                if (start >= data.Length)
                {
                    context.Response.StatusCode = 416;
                    context.Response.Close();
                    return;
                }
                context.Response.StatusCode = 206;
                context.Response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", start, data.Length - 1, data.Length));
            }
            context.Response.ContentLength64 = data.Length - start;
            using (Stream output = context.Response.OutputStream)
            {
                for (int i = start; i < data.Length; i += 256)
                {
                    output.Write(data, i, Math.Min(256, data.Length - i));
                    output.Flush();
                    Thread.Sleep(ChunkDelay);
                }
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
