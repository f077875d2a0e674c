using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Atheros.Toolkit;
using Brilerel.Infrastructure;
using Brilerel.SpectralAnalyser.Services;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brilerel.Tests
{
    /// <summary>
    /// Plays the helper program: a loopback listener that the registry's SpectralPort points at,
    /// and the proxy that the module creates and registers, connected to it.
    /// </summary>
    internal sealed class HelperPeer : IDisposable, IAppClosable
    {
        public const string Key = @"HKEY_CURRENT_USER\Software\Atheros\Brilerel";
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpClient client;
        private readonly StreamReader reader;
        private readonly StreamWriter writer;

        public HelperPeer()
        {
            listener.Start();
            Registry.SetValue(Key, "SpectralPort", ((IPEndPoint)listener.LocalEndpoint).Port);
            ServiceKit.Register<IAppClosable>(this);
            Proxy = new SpectralAnalyserProxy();
            ServiceKit.Register<ISpectralAnalyserProxy>(Proxy);
            var accept = listener.AcceptTcpClientAsync();
            Assert.True(accept.Wait(5000), "the proxy did not connect");
            client = accept.Result;
            client.ReceiveTimeout = 5000;
            reader = new StreamReader(client.GetStream());
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            Assert.Equal("{\"Name\":\"GET_CHANNEL_LIST\",\"Source\":\"BRILEREL\",\"Parameter\":null}", reader.ReadLine());
            // The connect notice runs on the receiving thread, so it has finished after this.
            Sync();
        }

        public event CancelEventHandler Closing;

        public SpectralAnalyserProxy Proxy { get; private set; }

        public void Close()
        {
            Closing(this, new CancelEventArgs());
        }

        /// <summary>
        /// The names of the next commands the proxy sends, with their source checked.
        /// </summary>
        public string[] Read(int count)
        {
            return Enumerable.Range(0, count).Select(i =>
            {
                JObject command = JObject.Parse(reader.ReadLine());
                Assert.Equal("BRILEREL", (string)command["Source"]);
                return (string)command["Name"];
            }).ToArray();
        }

        public void Send(string name, object parameter)
        {
            writer.WriteLine(JsonConvert.SerializeObject(new { Name = name, Parameter = parameter }));
        }

        public void SendChannels(params int[] channels)
        {
            Send("SPECTRAL_ANALYSER_CHANNEL_LIST_DATA_2G5G", channels.Select((c, i) => new { Channel = c, Order = i + 1 }));
        }

        /// <summary>
        /// Events are handled in the order sent, and an empty channel list is asked for again, so
        /// once that request arrives every event sent before it has been handled.
        /// </summary>
        public void Sync()
        {
            SendChannels();
            Assert.Equal(new[] { "GET_CHANNEL_LIST" }, Read(1));
        }

        public static void Eventually(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            client.Close();
            listener.Stop();
        }
    }
}
