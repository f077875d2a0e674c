using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Brilerel.SocektServer.Services;
using Brilerel.SpectralAnalyser.Models;
using Brilerel.SpectralAnalyser.Services;
using Microsoft.Win32;
using Xunit;

namespace Brilerel.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void CreateTCPPort_StoresTwoFreePorts_SkippingHeldOnes()
        {
            // With no stored values, the helpers fall back to 8001 and 8002.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Atheros\Brilerel"))
            {
                key.DeleteValue("SpectralPort", false);
                key.DeleteValue("HotSpotPort", false);
            }
            Assert.Equal(8001, SpectralPortHelper.ManagementPort);
            Assert.Equal(8002, WNMPortHelper.ManagementPort);

            TCPPortProxy.CreateTCPPort();
            int first = SpectralPortHelper.ManagementPort;
            // Holding the first stored port on loopback makes the next call skip it.
            TcpListener held = new TcpListener(IPAddress.Loopback, first);
            held.Start();
            try
            {
                TCPPortProxy.CreateTCPPort();
            }
            finally
            {
                held.Stop();
            }
            int spectral = SpectralPortHelper.ManagementPort, hotSpot = WNMPortHelper.ManagementPort;
            Assert.InRange(spectral, 8001, 8998);
            // Both ports stay within 8001 to 8998, with the hotspot port above the spectral one.
            Assert.InRange(hotSpot, spectral + 1, 8998);
            Assert.NotEqual(first, spectral);
            Assert.NotEqual(first, hotSpot);
        }

        [Fact]
        public void CreateTCPPort_WritesNothing_WhileHelperMutexExists()
        {
            Registry.SetValue(HelperPeer.Key, "SpectralPort", 1);
            Registry.SetValue(HelperPeer.Key, "HotSpotPort", 2);
            // While this named mutex is held, CreateTCPPort leaves the stored values 1 and 2
            // untouched.
            using (Mutex mutex = new Mutex(true, "{EB028547-0B5C-4BFF-A23E-78656D726C04}"))
            {
                TCPPortProxy.CreateTCPPort();
                mutex.ReleaseMutex();
            }
            Assert.Equal(1, SpectralPortHelper.ManagementPort);
            Assert.Equal(2, WNMPortHelper.ManagementPort);
        }

        private static ObservableCollection<Analyser> WithHistory(params int[][] histories)
        {
            var list = new ObservableCollection<Analyser>();
            foreach (int[] history in histories)
            {
                // Channels come out as 1, 6, 11 and so on, in list order.
                list.Add(new Analyser { Channel = list.Count * 5 + 1, HistoryCongestionData = history });
            }
            return list;
        }

        [Fact]
        public void FindRecommendCH_PicksLowestMean()
        {
            // Means 30, 20 and 40 give position 2, counted from one.
            Assert.Equal(2, AnalyserTool.FindRecommendCH(WithHistory(new[] { 50, 10 }, new[] { 20, 20 }, new[] { 40 })));
            // A tie at 20 and 20 goes to the first position.
            Assert.Equal(1, AnalyserTool.FindRecommendCH(WithHistory(new[] { 20 }, new[] { 10, 30 })));
            // A channel with no readings yet is never recommended.
            Assert.Equal(2, AnalyserTool.FindRecommendCH(WithHistory(new[] { 5 }, new[] { 1 }, new int[0])));
            // An empty history in the first position is skipped, so mean 1 at position 3 wins.
            Assert.Equal(3, AnalyserTool.FindRecommendCH(WithHistory(new int[0], new[] { 5 }, new[] { 1 })));
        }

        [Fact]
        public void XmlUtility_WritesAndReadsBack_MissingFileGivesNull()
        {
            string file = Path.GetTempFileName();
            XmlUtility.ObjectToXml(file, new AnalyserConfigure { Times = 3, TimeSpan = 10000 });
            AnalyserConfigure read = XmlUtility.XmlToObject<AnalyserConfigure>(file);
            Assert.Equal(3, read.Times);
            Assert.Equal(10000, read.TimeSpan);
            File.Delete(file);
            // A missing file gives null rather than an exception.
            Assert.Null(XmlUtility.XmlToObject<AnalyserConfigure>(file));
        }
    }
}
