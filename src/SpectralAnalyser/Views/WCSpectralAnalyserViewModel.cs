/*
 * Drives a spectral-analyser view through a proxy resolved once at construction: it reads
 * availability and the analyser list from it, switches scanning on and off with its commands, and
 * refreshes a recommended channel from a timer. OnNavigatedTo creates the timer and subscribes to
 * the proxy's availability event. OnNavigatedFrom disposes the timer, unsubscribes and sends stop.
 * The expanded-flag setter and the availability handler follow the same rule: scan and enable the
 * timer when expanded (and, for the handler, available); otherwise send stop and disable it.
 */
namespace Brilerel.SpectralAnalyser.Views 
{
    using System;
    using System.Threading;
    using System.Windows;
    using Atheros.Toolkit;
    using Atheros.Toolkit.Navigability;
    using Brilerel.Infrastructure;
    using Brilerel.SpectralAnalyser.Models;
    using Brilerel.SpectralAnalyser.Services;

    /// <summary>
    /// WCSpectralAnalyserViewModel
    /// </summary>
    public class WCSpectralAnalyserViewModel : ObservableObject, INavigationAware
    {
        private ISpectralAnalyserProxy _analyserProxy;

        /// <summary>
        /// the SynchronizationContext instance
        /// </summary>
        private SynchronizationContext SynchronizationContext;

        private double _paraSpectralWidth;
        private SpectralChartType _viewCharType;

        /// <summary>
        /// Created anew in each OnNavigatedTo and disposed in OnNavigatedFrom, so OnNavigatedTo
        /// must run before IsExpandedSpectral changes or the availability handler fires, since both
        /// set Enabled.
        /// </summary>
        private System.Timers.Timer timerCalcSpectralChannel;

        /// <summary>
        /// Initializes a new instance of the WCSpectralAnalyserViewModel class
        /// </summary>
        public WCSpectralAnalyserViewModel()
        {
            // Captured on the thread that builds the view model and later handed to TimerTool in
            // createTimer.
            this.SynchronizationContext = SynchronizationContext.Current;
            _analyserProxy = ServiceLocator.GetInstance<ISpectralAnalyserProxy>();
        }

        #region Property
        /// <summary>
        /// whether the spectral analyser is available
        /// </summary>
        public bool IsSpectralAvailble
        {
            get
            {
                // Logs on every read, including each re-read caused by the notifications raised in
                // OnNavigatedTo and the availability handler.
                Logging.Info("spectral WCSpectralAnalyserViewModel get IsSpectralAvailble");

                return _analyserProxy.IsAvailable;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<Brilerel.SpectralAnalyser.Models.Analyser> AllAnalyserList
        {
            get
            {
                return _analyserProxy.AllAnalyserList;
            }
        }

        private string _recommandChannel = string.Empty;
        /// <summary>
        /// Written by the timer callback and cleared to empty on navigation in and when the
        /// availability handler stops scanning; the setter notifies only when the text actually
        /// changes.
        /// </summary>
        public string RecommandChannel
        {
            get { return _recommandChannel; }
            set
            {
                if (_recommandChannel != value)
                {
                    _recommandChannel = value;
                    this.RaisePropertyChanged("RecommandChannel");
                }
            }
        }



        public double ParaSpectralWidth
        {
            get
            {
                return _paraSpectralWidth;
            }
            set
            {
                if (_paraSpectralWidth != value)
                {
                    _paraSpectralWidth = value;
                    this.RaisePropertyChanged("ParaSpectralWidth");
                }
            }
        }

        private static readonly double MaxRssiValue = 100.0;
        /// <summary>
        /// Defaults to 0.4 / 100 = 0.004; ParaRssiRecFactor below defaults to 1.0 / 100 = 0.01.
        /// </summary>
        private double _paraRssiFactor = 0.4 / MaxRssiValue;
        public double ParaRssiFactor
        {
            get
            {
                return _paraRssiFactor;
            }
            set
            {
                if (_paraRssiFactor != value)
                {
                    _paraRssiFactor = value;
                    this.RaisePropertyChanged("ParaRssiFactor");
                }
            }
        }

        private double _paraRssiRecFactor = 1.0 / MaxRssiValue;
        public double ParaRssiRecFactor
        {
            get
            {
                return _paraRssiRecFactor;
            }
            set
            {
                if (_paraRssiRecFactor != value)
                {
                    _paraRssiRecFactor = value;
                    this.RaisePropertyChanged("ParaRssiRecFactor");
                }
            }
        }

        public SpectralChartType ViewCharType
        {
            get
            {
                return _viewCharType;
            }
            set
            {
                if (_viewCharType != value)
                {
                    _viewCharType = value;
                    this.RaisePropertyChanged("ViewCharType");
                }
            }
        }

        private void createTimer()
        {
            // The expanded flag is a bool passed by value, so TimerTool gets its value at
            // creation; later changes do not reach it through this argument.
            timerCalcSpectralChannel = TimerTool.CreateTimer(SynchronizationContext, 10000, OnTimerCalcSpectralChannelPostFunc, _isExpandedSpectral);
        }

        private void OnTimerCalcSpectralChannelPostFunc(object obj)
        {
            // An empty list clears the recommendation instead of asking for one.
            if (_analyserProxy.AllAnalyserList.Count != 0)
            {
                var channel = AnalyserTool.FindRecommendCH(_analyserProxy.AllAnalyserList);
                // The result is used as a 1-based position: a result of 3 reads entry [2], and
                // that entry's Channel becomes the shown text.
                RecommandChannel = _analyserProxy.AllAnalyserList[channel - 1].Channel.ToString();
            }
            else
            {
                RecommandChannel = string.Empty;
            }
        }

        private bool _isExpandedSpectral = false;

        public bool IsExpandedSpectral
        {
            get
            {
                return _isExpandedSpectral;
            }
            set
            {
                if (_isExpandedSpectral != value)
                {
                    _isExpandedSpectral = value;
                    // Expanding starts a full scan, asks for the current channel and enables the
                    // timer; collapsing sends stop and disables it. Nothing is sent when the value
                    // is unchanged.
                    if (_isExpandedSpectral)
                    {
                        _analyserProxy.SendFullScanCommand();
                        _analyserProxy.SendGetCurrentChannelCommand();
                        timerCalcSpectralChannel.Enabled = true;
                    }
                    else
                    {
                        _analyserProxy.SendStopCommand();
                        timerCalcSpectralChannel.Enabled = false;
                    }
                }
            }
        }

        #endregion

        #region INavigationAware Members

        /// <summary>
        /// Event.
        /// </summary>
        /// <param name="navigationContext">
        /// Navigation Context
        /// </param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Raised first so bindings re-read availability, which may have changed while the view
            // was away.
            this.RaisePropertyChanged("IsSpectralAvailble");

            createTimer();

            _analyserProxy.IsAvailbleChanged += new EventHandler(Proxy_AnalyserProxyIsAvailbleChanged);

            // Brings the proxy in line with the kept expanded state; the timer is not enabled
            // here.
            if (IsExpandedSpectral)
            {
                _analyserProxy.SendFullScanCommand();
                _analyserProxy.SendGetCurrentChannelCommand();
            }
            else
            {
                _analyserProxy.SendStopCommand();
            }
            RecommandChannel = string.Empty;
        }

        /// <summary>
        /// Event on Navigated From.
        /// </summary>
        /// <param name="navigationContext">
        /// Navigation Context
        /// </param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            if (timerCalcSpectralChannel != null)
            {
                timerCalcSpectralChannel.Enabled = false;
                timerCalcSpectralChannel.Dispose();
            }
            // A fresh delegate still removes the earlier subscription, because delegates for the
            // same method on the same instance compare equal.
            _analyserProxy.IsAvailbleChanged -= new EventHandler(Proxy_AnalyserProxyIsAvailbleChanged);
            _analyserProxy.SendStopCommand();
        }
        #endregion

        private void Proxy_AnalyserProxyIsAvailbleChanged(object sender, EventArgs e)
        {
            Logging.Info("spectral begin Proxy_AnalyserProxyIsAvailbleChanged");
            this.RaisePropertyChanged("IsSpectralAvailble");
            
            // Scanning needs the adapter available and the panel expanded; if either is missing,
            // stop is sent, the timer is disabled and the recommendation is cleared.
            if (IsSpectralAvailble && IsExpandedSpectral)
            {
                Logging.Info("spectral Proxy_AnalyserProxyIsAvailbleChanged SendFullScanCommand/SendGetCurrentChannelCommand");

                _analyserProxy.SendFullScanCommand();
                _analyserProxy.SendGetCurrentChannelCommand();
                timerCalcSpectralChannel.Enabled = true;
            }
            else
            {
                Logging.Info("spectral Proxy_AnalyserProxyIsAvailbleChanged SendStopCommand");

                _analyserProxy.SendStopCommand();
                timerCalcSpectralChannel.Enabled = false;

                RecommandChannel = string.Empty;
            }
        }
    }

}
