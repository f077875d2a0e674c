using System.Linq;
using System.Threading;
using Atheros.Remoting;
using Brilerel.SpectralAnalyser.Views;
using Xunit;

namespace Brilerel.Tests
{
    public class ProxyTests
    {
        /// <summary>
        /// Connects, sends the channel list, waits for it to land, starts a full scan and consumes
        /// the FULL_SCAN command, so later Read calls in a test see only what follows.
        /// </summary>
        private static HelperPeer Scanning(params int[] channels)
        {
            HelperPeer peer = new HelperPeer();
            peer.SendChannels(channels);
            peer.Sync();
            peer.Proxy.SendFullScanCommand();
            Assert.Equal(new[] { "FULL_SCAN" }, peer.Read(1));
            return peer;
        }

        [Fact]
        public void Connect_AsksForChannelList_AndAvailabilityFollowsConnection()
        {
            HelperPeer peer = new HelperPeer();
            Assert.True(peer.Proxy.IsAvailable);
            peer.Dispose();
            // Availability follows the IPC state, so the test polls until the connection leaves
            // Active before checking it.
            HelperPeer.Eventually(() => peer.Proxy.Ipc.State != IpcState.Active, 5);
            Assert.False(peer.Proxy.IsAvailable);
        }

        [Fact]
        public void ChannelList_GivesOneAnalyserPerChannel()
        {
            using (HelperPeer peer = new HelperPeer())
            {
                peer.SendChannels(1, 6, 11);
                peer.Sync();
                // One analyser per listed channel, and reading the channel count is flagged as
                // done.
                Assert.Equal(new[] { 1, 6, 11 }, peer.Proxy.AllAnalyserList.Select(a => a.Channel));
                Assert.True(peer.Proxy.HasGetChannelCount);

                // The analysers stand in order, whatever order the helper lists the channels in.
                peer.Send("SPECTRAL_ANALYSER_CHANNEL_LIST_DATA_2G5G", new[] { new { Channel = 11, Order = 3 }, new { Channel = 1, Order = 1 }, new { Channel = 6, Order = 2 } });
                peer.Sync();
                Assert.Equal(new[] { 1, 6, 11 }, peer.Proxy.AllAnalyserList.Select(a => a.Channel));
            }
        }

        [Fact]
        public void Samples_SetReadingsCappedAt100()
        {
            using (HelperPeer peer = Scanning(1, 6, 11))
            {
                // The order field is one-based: order 1 reaches list[0], order 2 list[1], order 3
                // list[2].
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA", new { channel = 6, order = 2, freq_loading = 30, samp_data = new { spectral_rssi = 150, interf_list = new { count = 0 } } });
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA_CONGESTION", new { order = 3, congestion_value = 120 });
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA_INTERFERENCE", new { order = 1, noise_value = 140 });
                peer.Sync();
                var list = peer.Proxy.AllAnalyserList;
                // An rssi of 150 is capped to 100.
                Assert.Equal(100, list[1].spectral_rssi);
                Assert.Equal(30, list[1].CongestionCountValue);
                // freq_loading sets both the shown congestion and the history of that analyser.
                Assert.Equal(new[] { 30 }, list[1].HistoryCongestionData);
                Assert.Equal(100, list[2].CongestionCountValue);
                // The shown value is capped to 100, but the history keeps the raw 120.
                Assert.Equal(new[] { 120 }, list[2].HistoryCongestionData);
                Assert.Equal(100, list[0].InterferenceCountValue);
            }
        }

        [Fact]
        public void Samples_AreIgnored_WhenNotScanningOrChannelNotListed()
        {
            using (HelperPeer peer = new HelperPeer())
            {
                peer.SendChannels(1, 6);
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA_CONGESTION", new { order = 1, congestion_value = 40 });
                peer.Sync();
                // No full scan has been requested yet, so a sample for a listed channel is still
                // dropped.
                Assert.Equal(0, peer.Proxy.AllAnalyserList[0].CongestionCountValue);

                peer.Proxy.SendFullScanCommand();
                Assert.Equal(new[] { "FULL_SCAN" }, peer.Read(1));
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA", new { channel = 11, order = 3, freq_loading = 30, samp_data = new { spectral_rssi = 50, interf_list = new { count = 0 } } });
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA_CONGESTION", new { order = 3, congestion_value = 40 });
                peer.Sync();
                // Order 3 and channel 11 are outside a two-channel list, so neither sample lands
                // anywhere.
                Assert.All(peer.Proxy.AllAnalyserList, a => Assert.Empty(a.HistoryCongestionData));
            }
        }

        [Fact]
        public void CurrentChannel_MarksOnlyThatChannel()
        {
            using (HelperPeer peer = Scanning(1, 6, 11))
            {
                peer.Send("SPECTRAL_ANALYSER_CURRENT_CHANNEL_DATA", "6");
                peer.Send("SPECTRAL_ANALYSER_CURRENT_CHANNEL_DATA", "11");
                peer.Sync();
                // Only the latest current-channel message counts; channel 6 loses its mark when 11
                // arrives.
                Assert.Equal(new[] { false, false, true }, peer.Proxy.AllAnalyserList.Select(a => a.IsCurrentChannel));
            }
        }

        [Fact]
        public void ViewModel_StartsAndStopsScan()
        {
            using (HelperPeer peer = new HelperPeer())
            {
                peer.SendChannels(1, 6);
                peer.Sync();
                var viewModel = new WCSpectralAnalyserViewModel();
                viewModel.OnNavigatedTo(null);
                // Arriving on the page stops any running scan before anything else.
                Assert.Equal(new[] { "STOP_SCAN" }, peer.Read(1));
                viewModel.IsExpandedSpectral = true;
                // Expanding starts a full scan, then asks for the current channel.
                Assert.Equal(new[] { "FULL_SCAN", "GET_CURRENT_CHANNEL" }, peer.Read(2));
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA_CONGESTION", new { order = 2, congestion_value = 40 });
                peer.Sync();
                Assert.Equal(40, peer.Proxy.AllAnalyserList[1].CongestionCountValue);

                viewModel.IsExpandedSpectral = false;
                viewModel.IsExpandedSpectral = true;
                // Collapsing stops the scan; expanding again restarts it.
                Assert.Equal(new[] { "STOP_SCAN", "FULL_SCAN", "GET_CURRENT_CHANNEL" }, peer.Read(3));
                // The restart clears each analyser's shown congestion and its history.
                Assert.Equal(0, peer.Proxy.AllAnalyserList[1].CongestionCountValue);
                Assert.Empty(peer.Proxy.AllAnalyserList[1].HistoryCongestionData);

                viewModel.OnNavigatedFrom(null);
                peer.Close();
                // Leaving the page and closing the helper side leave two STOP_SCAN commands to
                // read.
                Assert.Equal(new[] { "STOP_SCAN", "STOP_SCAN" }, peer.Read(2));
            }
        }

        [Fact]
        public void CardAndRadio_StopAndRestartScan()
        {
            using (HelperPeer peer = new HelperPeer())
            {
                var viewModel = new WCSpectralAnalyserViewModel();
                viewModel.OnNavigatedTo(null);
                viewModel.IsExpandedSpectral = true;
                // No channel list was sent, yet the scan commands still go out.
                Assert.Equal(new[] { "STOP_SCAN", "FULL_SCAN", "GET_CURRENT_CHANNEL" }, peer.Read(3));

                peer.Send("CARD_PLUG_OUT", "");
                // Unplugging the card stops the scan and marks spectral as unavailable.
                Assert.Equal(new[] { "STOP_SCAN" }, peer.Read(1));
                Assert.False(viewModel.IsSpectralAvailble);
                peer.Send("CARD_PLUG_IN", "");
                // Plugging the card back in asks for the channel list again before the scan
                // restarts.
                Assert.Equal(new[] { "GET_CHANNEL_LIST", "FULL_SCAN", "GET_CURRENT_CHANNEL" }, peer.Read(3));

                // A repeated radio state changes nothing.
                peer.Send("RADIO_OFF", "");
                peer.Send("RADIO_OFF", "");
                peer.Send("RADIO_ON", "");
                // Turning the radio back on repeats the plug-in sequence.
                Assert.Equal(new[] { "STOP_SCAN", "GET_CHANNEL_LIST", "FULL_SCAN", "GET_CURRENT_CHANNEL" }, peer.Read(4));
                Assert.True(viewModel.IsSpectralAvailble);
                viewModel.OnNavigatedFrom(null);
            }
        }

        [Fact]
        public void ViewModelTimer_RecommendsLeastCongestedChannel()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            using (HelperPeer peer = new HelperPeer())
            {
                peer.SendChannels(1, 6, 11);
                peer.Sync();
                var viewModel = new WCSpectralAnalyserViewModel();
                viewModel.OnNavigatedTo(null);
                viewModel.IsExpandedSpectral = true;
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA_CONGESTION", new { order = 1, congestion_value = 50 });
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA_CONGESTION", new { order = 2, congestion_value = 20 });
                peer.Send("SPECTRAL_ANALYSER_SAMPLE_DATA_CONGESTION", new { order = 3, congestion_value = 30 });
                // Means 50, 20 and 30 make channel 6 the pick; the recommendation comes from a
                // timer, so the test polls for it.
                HelperPeer.Eventually(() => viewModel.RecommandChannel == "6", 15);
                viewModel.OnNavigatedFrom(null);
            }
        }
    }
}
