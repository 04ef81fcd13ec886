/*
 * Shared test helpers: an HTTP server plus static helpers for free ports, SHA-256 hex hashes,
 * unique temp folders and listing entries. The constructor binds a loopback port chosen by the OS
 * and starts a background accept loop. Each connection gets its own background thread that reads
 * one request, records its Range header, writes one response and closes. Dispose stops the
 * listener, which ends the accept loop. Parallel test runs are disabled for the assembly because
 * the tests change process-wide state such as the current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateManager.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 serving byte arrays by path, asked plainly or as a proxy
    /// ("GET http://host/path"); it answers Range requests with 206 unless told not to, can send
    /// its bodies slowly, and keeps the Range headers it got.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port, and Prefix is built from the port it picked.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>
        /// Keys are absolute request paths such as "/Package.exe"; tests fill the dictionary before
        /// the program asks for them.
        /// </summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>
        /// Holds one entry per request in arrival order, null when the request had no Range header.
        /// Entries are added under a lock because requests run on separate threads.
        /// </summary>
        public readonly List<string> Ranges = new List<string>();
        public bool HonourRange = true;
        /// <summary>
        /// Milliseconds slept after each 256-byte chunk; 0 sends at full speed.
        /// </summary>
        public int ChunkDelay;
        public string Prefix { get; private set; }

        public TestServer()
        {
            _listener.Start();
            Prefix = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)_listener.LocalEndpoint).Port);
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Binds port 0 to learn a free port and then releases it, so the port is only known to be
        /// free at the moment of the check.
        /// </summary>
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
                // Uppercase hex with the dashes removed: bytes 0xAB 0x01 give "AB01", the form
                // used for module folder names and listing hashes.
                return BitConverter.ToString(sha256.ComputeHash(data)).Replace("-", string.Empty);
            }
        }

        public static string TempDir()
        {
            // A Guid in N format (32 hex digits, no dashes) gives each folder a unique name.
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
            while (true)
            {
                TcpClient client;
                try
                {
                    // Throws once Dispose stops the listener, which ends the loop.
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                // A thread per connection lets a slow, chunk-delayed download run alongside other
                // requests.
                new Thread(() =>
                {
                    try
                    {
                        using (client)
                        {
                            Answer(client.GetStream());
                        }
                    }
                    catch (Exception)
                    {
                    }
                }) { IsBackground = true }.Start();
            }
        }

        private void Answer(NetworkStream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string path = new Uri(new Uri(Prefix), reader.ReadLine().Split(' ')[1]).AbsolutePath;
            string range = null;
            // Headers end at the blank line; a null line means the client closed first.
            for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
            {
                if (line.StartsWith("Range:", StringComparison.OrdinalIgnoreCase))
                {
                    range = line.Substring("Range:".Length).Trim();
                }
            }
            lock (Ranges)
            {
                Ranges.Add(range);
            }

            byte[] data;
            string head = "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n";
            int start = 0;
            if (Files.TryGetValue(path, out data))
            {
                head = "HTTP/1.1 200 OK\r\n";
                if (range != null && HonourRange)
                {
                    // Only the open-ended form "bytes=N-" is read: "bytes=512-" gives a start of
                    // 512.
                    start = int.Parse(range.Substring("bytes=".Length).TrimEnd('-'));
                    // For 1000 bytes with start 512 this is 206 with Content-Range bytes
                    // 512-999/1000; a start of 1000 or more gives 416.
                    head = start >= data.Length ? "HTTP/1.1 416 Range Not Satisfiable\r\n"
                        : string.Format("HTTP/1.1 206 Partial Content\r\nContent-Range: bytes {0}-{1}/{2}\r\n", start, data.Length - 1, data.Length);
                }
                // Clamping makes a 416 send an empty body with Content-Length 0. Without a
                // honoured range, start stays 0 and the whole file goes out under 200.
                start = Math.Min(start, data.Length);
                head += "Content-Length: " + (data.Length - start) + "\r\n";
            }
            // Connection: close tells the client that this is the only response; the socket closes
            // when the using block in Serve ends.
            byte[] headBytes = Encoding.ASCII.GetBytes(head + "Connection: close\r\n\r\n");
            stream.Write(headBytes, 0, headBytes.Length);
            // data is null for a 404, so no body is written.
            for (int i = start; data != null && i < data.Length; i += 256)
            {
                stream.Write(data, i, Math.Min(256, data.Length - i));
                Thread.Sleep(ChunkDelay);
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
