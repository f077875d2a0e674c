/*
 * Client side of the spectral analysis service: it sends scan, stop and channel commands through
 * the base class's command transmitter and turns incoming events into per-channel Analyser
 * objects. A channel list event fills AllChannelOrderMap (channel to 1-based order) and rebuilds
 * AllAnalyserList so that index order - 1 holds that channel. Sample events update the matching
 * analyser only while a scan runs, the card is in and a channel list has arrived. Changes in the
 * IPC link, card or radio restart this cycle by requesting the list again or by zeroing the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Atheros.Remoting;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Atheros.Toolkit;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Brilerel.SpectralAnalyser.Models;
using Brilerel.Infrastructure;
using Brilerel.SpectralAnalyser.Services;
using Brilerel.SocektServer.Services;


namespace Brilerel.SpectralAnalyser.Services
{
    public class SpectralAnalyserProxy :
       ProxyBase<ISpectralAnalyserProxy>, ISpectralAnalyserProxy
    {
        #region field
        /// <summary>
        /// Written into each command's Source, both by the data filter and by every Send method.
        /// </summary>
        public const string SPECTRAL_ANALYSER_SOURCE = "BRILEREL";


        /// <summary>
        /// Channel count of the last non-empty channel list; it bounds the order values that sample
        /// events may use.
        /// </summary>
        private int channelmax;
        private IClosable appClosable;
        /// <summary>
        /// Set by SendFullScanCommand and cleared by SendStopCommand; sample and current-channel
        /// events are dropped while it is false.
        /// </summary>
        private bool _isScaning = false;
        #endregion

        #region constructor
        /// <summary>
        /// The base class receives the port from the SpectralPort registry value, which
        /// TCPPortProxy may have just written.
        /// </summary>
        public SpectralAnalyserProxy()
            : base(SpectralPortHelper.ManagementPort)
        {

            this.Initialize();

            appClosable = ServiceLocator.GetInstance<Brilerel.Infrastructure.IAppClosable>();
            // A scan is stopped when the application raises Closing; the handler never sets
            // Cancel.
            appClosable.Closing += new CancelEventHandler(appClosable_Closing);
               
            // The list must exist before InitializeData clears it; since the map is still empty,
            // the list stays empty until a channel list arrives.
            AllAnalyserList = new ObservableCollection<Analyser>();
            CurrentAnalyserList = new ObservableCollection<AnalyserCurrent>();
            CurrentAnalyserList.Add(new AnalyserCurrent());
            AllChannelOrderMap = new Dictionary<int, int>();
            this.InitializeData();
            // Card and radio start as present, so at first IsAvailable depends only on the IPC
            // state.
            IsCardIn = true;
            IsRadioOn = true;
        }

        private void appClosable_Closing(object sender, CancelEventArgs e)
        {
            this.SendStopCommand();
        }
        #endregion
         
        #region non public method
        private static bool ConfigureMarkupCommand(Atheros.Remoting.IMarkupCommand markupCommand,
            ISpectralAnalyserProxy context)
        {
            // Returns true for every command after setting its source.
            markupCommand.Source = SPECTRAL_ANALYSER_SOURCE;

            return true;
        }

        protected override ISpectralAnalyserProxy Context
        {
            get { return this; }
        }

        protected override void ConfigureCommandTransmitter()
        {
            this.CommandTransmitter.AddDataFilter(ConfigureMarkupCommand);
        }

        /// <summary>
        /// Each handler's MarkupEventHandler attribute names the event type it takes, and the
        /// handler casts the event to that type.
        /// </summary>
        protected override void ConfigureEventProcessor()
        {
            base.EventProcessor.AddEventHandler(this.GetSampleData);
            base.EventProcessor.AddEventHandler(this.GetSampleDataInterference);
            base.EventProcessor.AddEventHandler(this.GetSampleDataCongestion);
            base.EventProcessor.AddEventHandler(this.GetCurrentChannel);
            base.EventProcessor.AddEventHandler(this.GetChannelList2G5G);
            base.EventProcessor.AddEventHandler(OnCardPlugOut);
            base.EventProcessor.AddEventHandler(OnCardPlugIn);
            base.EventProcessor.AddEventHandler(onCardRadioOn);
            base.EventProcessor.AddEventHandler(onCardRadioOff);
        }


        protected override void OnIpcStateChanged(IIpc ipc)
        {
            // A link change can change IsAvailable, which then either requests the channel list or
            // zeroes the data.
            RaiseIsAvailbleChanged();
        }

        private void SendCommand(IMarkupCommand markupCommand)
        {
            this.CommandTransmitter.SendData(markupCommand, this);
        }

        /// <summary>
        /// Full Scan Command
        /// </summary>
        public void SendFullScanCommand()
        {
            Logging.Info("spectral Proxy begin SendFullScanCommand");
            // Set before sending so that returning sample events are accepted; ZeroData afterwards
            // clears values left from an earlier scan.
            _isScaning = true;
            SpectralAnalyserFullScanCommand fullScanCommand = new SpectralAnalyserFullScanCommand();
            fullScanCommand.Source = SPECTRAL_ANALYSER_SOURCE;
            this.SendCommand(fullScanCommand);
            ZeroData();

        }

        public void SendStopCommand()
        {
            Logging.Info("spectral Proxy begin SendStopCommand");
            // Cleared first so events still arriving after the stop are ignored.
            _isScaning = false;
            SpectralAnalyserStopCommand stopCommand = new SpectralAnalyserStopCommand();
            stopCommand.Source = SPECTRAL_ANALYSER_SOURCE;
            this.SendCommand(stopCommand);

        }

        public void SendGetCurrentChannelCommand()
        {
            Logging.Info("spectral Proxy begin SendGetCurrentChannelCommand");
            SpectralAnalyserGetCurrentChannelCommand getCurrentChannelCommand = new SpectralAnalyserGetCurrentChannelCommand();
            getCurrentChannelCommand.Source = SPECTRAL_ANALYSER_SOURCE;
            this.SendCommand(getCurrentChannelCommand);

        }


        /// <summary>
        /// send command get channel list
        /// </summary>
        public void SendGetChannelListCommand()
        {
            Logging.Info("spectral Proxy begin SendGetChannelListCommand");
            SpectralAnalyserGetChannelListCommand getChannelListCommand = new SpectralAnalyserGetChannelListCommand();
            getChannelListCommand.Source = SPECTRAL_ANALYSER_SOURCE;
            this.SendCommand(getChannelListCommand);

        }


        [MarkupEventHandler(typeof(SpectralAnalyserSampleDataInterference))]
        private void GetSampleDataInterference(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {
            // Dropped unless scanning, the card is in and the channel list has arrived, so that
            // AllAnalyserList already holds channelmax entries.
            if (!_isScaning)
            {
                return;
            }
            if (!IsCardIn)
            {
                return;
            }

            if (!HasGetChannelCount)//not get channel count
            {
                return;
            }
            var objMarkup = (SpectralAnalyserSampleDataInterference)markupEvent;
            SPECTRAL_SAMP_INTERFERENCE info = objMarkup.Parameter;
            if (info == null)
            {
                return;
            }
            int order = info.order;

            StringBuilder sb = new StringBuilder();
            sb.Append("brilerel-spectral-interference ");
            sb.Append(DateTime.Now.ToString() + " ch=" + order.ToString());
            sb.Append(" noise_value=");
            sb.Append(info.noise_value.ToString());
            Logging.Info(sb.ToString());



            Analyser analyser;
            // order is 1-based: order 3 updates AllAnalyserList[2]; orders outside 1 to channelmax
            // are ignored.
            if (order >= 1 && order <= channelmax)
            {




                analyser = AllAnalyserList[order - 1];

                // Only the latest interference value is kept; unlike congestion, no history is
                // added.
                analyser.InterferenceCountValue = info.noise_value;

                Logging.Info("brilerel-spectral-interference,info.noise_value=" + info.noise_value.ToString()
                    + ",asr.InterferenceCountValue=" + analyser.InterferenceCountValue.ToString());


            }
        }

        [MarkupEventHandler(typeof(SpectralAnalyserSampleDataCongestion))]
        private void GetSampleDataCongestion(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {
            // Same three guards as the interference handler.
            if (!_isScaning)
            {
                return;
            }
            if (!IsCardIn)
            {
                return;
            }

            if (!HasGetChannelCount)//not get channel count
            {
                return;
            }
            var objMarkup = (SpectralAnalyserSampleDataCongestion)markupEvent;
            SPECTRAL_SAMP_CONGESTION info = objMarkup.Parameter;
            if (info == null)
            {
                return;
            }
            int order = info.order;

            StringBuilder sb = new StringBuilder();
            sb.Append("brilerel-spectral-congestion ");
            sb.Append(DateTime.Now.ToString() + " ch=" + order.ToString());
            sb.Append(" congestion_value=");
            sb.Append(info.congestion_value.ToString());
            Logging.Info(sb.ToString());


            Analyser analyser;
            if (order >= 1 && order <= channelmax)
            {

                analyser = AllAnalyserList[order - 1];

                // Each value is appended to the history and also becomes the current congestion
                // value.
                analyser.HistoryCongestionData.Add(info.congestion_value);

                analyser.CongestionCountValue = info.congestion_value;



            }
        }

        [MarkupEventHandler(typeof(SpectralAnalyserSampleData))]
        private void GetSampleData(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {
            if(!_isScaning)
            {
                return;
            }
            if (!IsCardIn)
            {
                return;
            }

            if (!HasGetChannelCount)//not get channel count
            {
                return;
            }
            var objMarkup = (SpectralAnalyserSampleData)markupEvent;
            SPECTRAL_SAMP_MSG info = objMarkup.Parameter;
            if (info == null)
            {
                return;
            }
            int channel = info.channel;

            StringBuilder sb = new StringBuilder();
            sb.Append("brilerel-spectral-rssi&loading ");
            sb.Append(DateTime.Now.ToString() + " ch=" + channel.ToString());
            sb.Append(" spectral_rssi=");
            sb.Append( info.samp_data.spectral_rssi.ToString());
            sb.Append(" CongestionCountValue="); 
            sb.Append(info.freq_loading.ToString());
            sb.Append(" InterferenceCountValue=");
            sb.Append(info.samp_data.interf_list.count.ToString());
            Logging.Info(sb.ToString());

            int order=-1;
            Analyser analyser;
            // The sample carries both a channel and an order and is applied only when the map
            // gives that channel the same order; for example channel 6 mapped to order 6 with
            // info.order 6 passes.
            if (AllChannelOrderMap != null && AllChannelOrderMap.TryGetValue(channel, out order))
            {

                if (order == info.order )
                {
                    if (order >= 1 && order <= channelmax)
                    {


                        analyser = AllAnalyserList[order - 1];
            
                        // freq_loading serves as the congestion value; the interference count is
                        // logged but not stored.
                        analyser.HistoryCongestionData.Add(info.freq_loading);

                        analyser.CongestionCountValue = info.freq_loading;
                        // spectral rssi
                        analyser.spectral_rssi = info.samp_data.spectral_rssi;

                    }
                }
            }
        }


        [MarkupEventHandler(typeof(SpectralAnalyserCurrentChannelData))]
        private void GetCurrentChannel(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {
            Logging.Info("spectral Proxy begin GetCurrentChannel");
            if (!IsCardIn)//plug out
            {
                return;
            }
            if (!_isScaning)
            {
                return;
            }
            var objMarkup = (SpectralAnalyserCurrentChannelData)markupEvent;

            string metaData = objMarkup.Parameter;

            // Convert.ToInt32 gives 0 for a null string and throws for text that is not a number.
            int channel = Convert.ToInt32(metaData);

            Logging.Info("spectral GetCurrentChannel=" + channel.ToString());

            int i;
            // Every analyser is cleared first, so at most one ends up marked; a channel missing
            // from the map leaves none marked.
            for (i = 0; i < AllAnalyserList.Count; i++)
            {
                AllAnalyserList[i].IsCurrentChannel = false;
            }
            int order;

            if (AllChannelOrderMap != null && AllChannelOrderMap.TryGetValue(channel, out order))
            {
                if (order >= 1 && order <= channelmax)
                {

                    AllAnalyserList[order - 1].IsCurrentChannel = true;
                }
            }
        }


        [MarkupEventHandler(typeof(SpectralAnalyserChannelListData2G5G))]
        private void GetChannelList2G5G(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {

            Logging.Info("spectral Proxy begin GetChannelList");
            var objMarkup = (SpectralAnalyserChannelListData2G5G)markupEvent;

            List<SPECTRAL_CHANNEL_ORDER> metaData = objMarkup.Parameter;
            if (metaData == null)
            {
                return;
            }
            Logging.Info("spectral Proxy GetChannelList.count=" + metaData.Count.ToString());
            // A non-empty list replaces the map and rebuilds the analysers; an empty list makes
            // the proxy ask the service again.
            if (metaData.Count > 0)
            {
                // AnalyserConstData.ChannelCountMax is shared outside this class and receives the
                // same count as channelmax.
                AnalyserConstData.ChannelCountMax = metaData.Count;
                channelmax = metaData.Count;
                HasGetChannelCount = true;
                AllChannelOrderMap.Clear();
               

                foreach (var item in metaData)
                {
                    // Dictionary.Add throws if a channel appears twice in the list.
                    AllChannelOrderMap.Add(item.Channel, item.Order);
                }

                // Rebuilds AllAnalyserList from the new map, discarding the old analysers together
                // with their history.
                this.InitializeData();

            }
            else
            {
                // Each empty reply triggers another request, repeating until a non-empty list
                // arrives.
                this.SendGetChannelListCommand();
            }
        }
        #endregion

        #region Card in/out

        [MarkupEventHandler(typeof(SpectralAnalyserCardPlugOut))]
        private void OnCardPlugOut(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {
            Logging.Info("spectral OnCardPlugOut");
            // Unlike the radio handlers, card events raise the change every time, even when the
            // state is unchanged.
            IsCardIn = false;

            this.RaiseIsAvailbleChanged();
        }

        [MarkupEventHandler(typeof(SpectralAnalyserCardPlugIn))]
        private void OnCardPlugIn(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {
            Logging.Info("spectral OnCardPlugIn");
            IsCardIn = true;

            this.RaiseIsAvailbleChanged();
        }

        private void SetRadioState(bool isOn)
        {
            // Raises only on a real change, so a repeated radio-on event does not request the
            // channel list again.
            if(this.IsRadioOn!=isOn)
            {
            this.IsRadioOn=isOn;
            RaiseIsAvailbleChanged();
            }
        }

        [MarkupEventHandler(typeof(SpectralAnalyserRadioOn))]
        private void onCardRadioOn(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {
            Logging.Info("spectral onCardRadioOn");
            SetRadioState(true);
            

        }
        [MarkupEventHandler(typeof(SpectralAnalyserRadioOff))]
        private void onCardRadioOff(IMarkupEvent markupEvent, ISpectralAnalyserProxy context)
        {
            Logging.Info("spectral onCardRadioOff");
            SetRadioState(false);
        }
        #endregion



        #region public property
        public bool IsScaning
        {
            get { return _isScaning; }
            // Setting this directly changes which events are accepted without sending any command.
            set { _isScaning = value; }
        }

        public bool IsCardIn { get; set; }

        public bool IsRadioOn { get; set; }

        public bool IsAvailable
        {
            get
            {
                Logging.Info("spectralIsAvailable Ipc.State=" + this.Ipc.State.ToString());
                Logging.Info("spectralIsAvailable IsRadioOn=" + this.IsRadioOn.ToString());
                Logging.Info("spectralIsAvailable IsCardIn=" + this.IsCardIn.ToString());
                // All three conditions must hold; each read of this property also writes three log
                // lines.
                return (this.Ipc.State == IpcState.Active && IsRadioOn && IsCardIn );
            }
        }

        public event EventHandler IsAvailbleChanged;

        public event EventHandler IsInterferenceChanged;
        #endregion

        #region Private Method
        private void RaiseIsInterferenceChanged(int channel)
        {
            Logging.Info("spectral proxy RaiseIsInterferenceChanged");
            var handler = this.IsInterferenceChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void ZeroData()
        {
            // Resets each analyser through ZeroSelf; the analysers and their channels stay in the
            // list.
            for (int i = 0; i < AllAnalyserList.Count; i++)
            {
                Analyser analyser = AllAnalyserList[i];
                analyser.ZeroSelf();

            }
            
        }

        private void getchannel()
        {
            Logging.Info("spectral Proxy begin getchannel");
            // When a channel list is already known only the values are cleared; otherwise the list
            // is requested and GetChannelList2G5G rebuilds the analysers on reply.
            if (HasGetChannelCount)
            {
                
                Logging.Info("spectral Proxy begin ZeroData");
                this.ZeroData();
            }
            else
            {
                this.SendGetChannelListCommand();
            }
        }


        private void RaiseIsAvailbleChanged()
        {
            Logging.Info("spectral proxy RaiseIsAvailbleChanged");

            if (IsAvailable)
            {

                getchannel();

            }
            else
            {
                // Clearing the flag makes the sample handlers drop events until a new channel list
                // arrives after availability returns.
                HasGetChannelCount = false;
                this.ZeroData();
            }

            // Subscribers are notified only after the proxy's own state has been updated.
            var handler = this.IsAvailbleChanged;
            if (handler != null)
            {

                handler(this, EventArgs.Empty);
            }

        }
        #endregion

        #region data 
        /// <summary>
        /// Set by GetChannelList2G5G and cleared when the proxy becomes unavailable.
        /// </summary>
        public bool HasGetChannelCount
        {
            get { return _hasGetChannelCount; }
            set { _hasGetChannelCount = value; }
        }

        private bool _hasGetChannelCount = false;


        /// <summary>
        /// Builds one analyser per map entry, in order of the entries' order values, so that the
        /// analyser at index order - 1 is that channel's; sets only the channel on each.
        /// </summary>
        public void InitializeData()
        {
            AllAnalyserList.Clear();
            if (AllChannelOrderMap != null)
            {
                foreach (KeyValuePair<int, int> pair in AllChannelOrderMap.OrderBy(entry => entry.Value))
                {
                    Analyser analyser = new Analyser();
                    analyser.Channel = pair.Key;
                    AllAnalyserList.Add(analyser);
                }
            }
        }
        #endregion



        /// <summary>
        /// Created with one AnalyserCurrent and not changed elsewhere in this class.
        /// </summary>
        public ObservableCollection<AnalyserCurrent> CurrentAnalyserList { get;set;}



        public ObservableCollection<Analyser> AllAnalyserList { get; set; }

        /// <summary>
        /// Maps a channel number to its 1-based order; filled only by GetChannelList2G5G.
        /// </summary>
        public Dictionary<int, int> AllChannelOrderMap { get; set; }


    }
}
