/*
 * Serves files from a folder over HTTP, taking one TCP connection at a time on a background thread
 * and sending each client a single HTTP/1.1 response: the bytes of the file named in the request
 * path, or a 404. Start binds the listener and starts the accept thread. Stop closes the listener,
 * which makes the blocked accept throw so that thread returns. The first Start gets a free port
 * from the system, and later Starts reuse it. Start and Stop lock the instance, so they never
 * change the listener at the same time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LaserHeadMonitor.Http
{
    /// <summary>
    /// Serves the files of one folder over HTTP GET, so the head can download its firmware from
    /// this PC. A plain TcpListener: HttpListener needs an administrator's URL reservation.
    /// </summary>
    public class EMHttpServer
    {
        private TcpListener listener;
        private string rootDir = "";

        /// <summary>
        /// Starts serving at once on a free port of ip, or of all addresses when ip is null.
        /// </summary>
        public EMHttpServer(string ip)
        {
            IP = ip ?? IPAddress.Any.ToString();
            Start();
        }

        public string IP { get; private set; }

        public int Port { get; private set; }

        public void SetRootDir(string dir)
        {
            rootDir = dir;
        }

        /// <summary>
        /// Listens again, on the port it had before.
        /// </summary>
        public void Start()
        {
            lock (this)
            {
                if (listener != null)
                {
                    return;
                }
                // Port is still 0 on the first call, so the system picks a free port, which the
                // next line reads back; a later Start after Stop binds that same port again.
                listener = new TcpListener(IPAddress.Parse(IP), Port);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                // Each accept thread keeps the listener it was started with, so after Stop and
                // Start the old thread ends on its stopped listener while the new thread serves
                // from the new one.
                TcpListener current = listener;
                new Thread(() => Serve(current)) { IsBackground = true }.Start();
            }
        }

        public void Stop()
        {
            lock (this)
            {
                listener?.Stop();
                listener = null;
            }
        }

        private void Serve(TcpListener current)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = current.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // This is how the thread ends: Stop closes the listener and the blocked accept
                    // throws.
                    return;
                }
                try
                {
                    using (client)
                    {
                        // Clients are answered one after another on this thread, so a long
                        // download holds up the next connection.
                        Answer(client.GetStream());
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("EMHttpServer: " + ex.Message);
                }
            }
        }

        private void Answer(NetworkStream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            // A request line that is missing becomes one empty element; that is not "GET", so the
            // request gets a 404.
            string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
                // The headers are not needed.
            }
            // The path is unescaped after its leading slash is cut, e.g. "GET /fw%20a.bin
            // HTTP/1.1" gives the name "fw a.bin".
            string name = requestLine.Length > 1 ? Uri.UnescapeDataString(requestLine[1].TrimStart('/')) : "";
            string path = Path.Combine(rootDir, name);
            byte[] body;
            string status;
            // Path.GetFileName(name) == name refuses any name with a folder part, such as
            // "sub/a.bin" or "../a.bin", so only files directly in rootDir are served. Before
            // SetRootDir, rootDir is empty and the name is looked up in the process's current
            // folder.
            if (requestLine[0] == "GET" && name.Length > 0 && Path.GetFileName(name) == name && File.Exists(path))
            {
                body = File.ReadAllBytes(path);
                status = "200 OK";
            }
            else
            {
                body = Encoding.ASCII.GetBytes("Not Found");
                status = "404 Not Found";
            }
            // Content-Length and "Connection: close" tell the client where the body ends; the
            // connection is then closed when the using block ends.
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
