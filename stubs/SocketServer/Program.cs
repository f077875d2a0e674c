// Stand-in for SocketServer.exe, the helper that bridges to the WLAN adapter's driver; it is not
// rebuilt. It holds the helper's mutex, listens on localhost at the spectral port, prints every
// line a client sends (the commands) and sends every line typed on its standard input (events,
// one JSON object a line) to the connected client. It makes up no readings of its own.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SocketServer
{
    public static class Program
    {
        private static readonly object Sync = new object();
        private static StreamWriter client;

        public static void Main(string[] args)
        {
            int spectralPort = int.Parse(args[0]);
            using (Mutex mutex = new Mutex(true, "{EB028547-0B5C-4BFF-A23E-78656D726C04}"))
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, spectralPort);
                listener.Start();
                Console.Error.WriteLine("SocketServer stand-in: spectral port " + spectralPort + ", hotspot port " + args[1] + " (not served)");
                Thread input = new Thread(SendTypedLines);
                input.IsBackground = true;
                input.Start();
                UTF8Encoding utf8 = new UTF8Encoding(false);
                while (true)
                {
                    using (TcpClient connection = listener.AcceptTcpClient())
                    {
                        Console.Error.WriteLine("SocketServer stand-in: client connected");
                        NetworkStream stream = connection.GetStream();
                        lock (Sync)
                        {
                            client = new StreamWriter(stream, utf8);
                        }
                        try
                        {
                            StreamReader reader = new StreamReader(stream, utf8);
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                Console.WriteLine(line);
                            }
                        }
                        catch (IOException)
                        {
                        }
                        lock (Sync)
                        {
                            client = null;
                        }
                        Console.Error.WriteLine("SocketServer stand-in: client disconnected");
                    }
                }
            }
        }

        private static void SendTypedLines()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lock (Sync)
                {
                    if (client == null)
                    {
                        Console.Error.WriteLine("SocketServer stand-in: no client, line dropped");
                        continue;
                    }
                    try
                    {
                        client.WriteLine(line);
                        client.Flush();
                    }
                    catch (IOException)
                    {
                        Console.Error.WriteLine("SocketServer stand-in: send failed, line dropped");
                    }
                }
            }
        }
    }
}
