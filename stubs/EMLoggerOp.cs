// Stand-in for the maker's EMLoggerOp library, which no registry here serves. EMLogger sends each
// line as one UTF-8 UDP datagram, "time|type|type@colour@message", to the log server that
// FloatingWindow starts on this machine; LogOperationUdpServer receives them and raises
// UdpServerReceived. It also compiles on net10.0, since the tests link it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace EMLoggerOp
{
    public static class EMLogger
    {
        private static readonly UdpClient sender = new UdpClient();

        /// <summary>
        /// Blue line.
        /// </summary>
        public static void LogMachineWarnDeactive(string msg)
        {
            Send("MachineWarnDeactive", "Blue", msg);
        }

        /// <summary>
        /// White line.
        /// </summary>
        public static void LogInfoSystemOperation(string msg)
        {
            Send("InfoSystemOperation", "White", msg);
        }

        /// <summary>
        /// Red line.
        /// </summary>
        public static void LogMachineWarn(string msg)
        {
            Send("MachineWarn", "Red", msg);
        }

        private static void Send(string type, string colour, string msg)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} |{1}|{1}@{2}@{3}", DateTime.Now, type, colour, msg);
            byte[] bytes = Encoding.UTF8.GetBytes(line);
            try
            {
                lock (sender)
                {
                    sender.Send(bytes, bytes.Length, "127.0.0.1", 8181);
                }
            }
            catch (SocketException)
            {
                // Nobody listening: the line is lost, as with any UDP log.
            }
        }
    }

    public static class LogOperationUdpServer
    {
        private static UdpClient server;

        public static event Action<string> UdpServerReceived;

        public static void Connect(string ip, int port)
        {
            server = new UdpClient(new IPEndPoint(IPAddress.Parse(ip), port));
        }

        /// <summary>
        /// Receives until the socket is closed; blocks its thread.
        /// </summary>
        public static void StartMonitor()
        {
            IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] bytes;
                try
                {
                    bytes = server.Receive(ref remote);
                }
                catch (Exception)
                {
                    return;
                }
                UdpServerReceived?.Invoke(Encoding.UTF8.GetString(bytes));
            }
        }
    }
}
