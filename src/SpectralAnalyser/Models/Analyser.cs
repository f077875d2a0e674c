/*
 * Keeps one channel's spectral readings in a form a bound view can watch. The RSSI, congestion and
 * interference setters cap values at 100 and raise PropertyChanged only when the incoming value
 * differs from the stored one. Channel and the congestion history raise no notification. ZeroSelf
 * resets the three readings through their setters and starts a fresh history, which AnalyserTool
 * later averages to pick a recommended channel.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Brilerel.SpectralAnalyser.Models
{
    public class Analyser : INotifyPropertyChanged
    {
        public int Channel { get; set; }
        private short _rssi;
        private bool _isCurrentChannel;
        public void ZeroSelf()
        {
            spectral_rssi = 0;
            CongestionCountValue = 0;
            InterferenceCountValue = 0;
            // A new list replaces the old one, so any caller still holding the previous list keeps
            // its old entries.
            _historyCongestionData = new List<int>();
        }
        public short spectral_rssi
        {
            get { return _rssi; }
            set
            {
                // The comparison uses the raw value, not the capped one: after 150 is stored as
                // 100, setting 150 again still passes this test and raises a second change.
                if (_rssi != value)
                {
                    _rssi = value;
                    // Only the upper end is capped; negative readings are stored as given.
                    if (_rssi > 100)
                    {
                        _rssi = 100;
                    }
                    RaiseChanged("spectral_rssi");
                }
            }
        }
        /// <summary>
        /// 是否是当前信道
        /// </summary>
        public bool IsCurrentChannel
        {
            get
            {
                return _isCurrentChannel;
            }
            set
            {
                if (_isCurrentChannel != value)
                {
                    _isCurrentChannel = value;
                    RaiseChanged("IsCurrentChannel");
                }
            }
        }
        /// <summary>
        /// 历史拥塞值
        /// </summary>
        private IList<int> _historyCongestionData = new List<int>();
        /// <summary>
        /// Replacing or editing this list raises no change event, so views must be refreshed by
        /// other means.
        /// </summary>
        public IList<int> HistoryCongestionData
        {
            get { return _historyCongestionData; }
            set { _historyCongestionData = value; }
        }
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private int _congestionCountValue;
        private int _interferenceCountValue;
        /// <summary>
        /// CongestionCountValue
        /// </summary>
        /// <value>The congestion count value.</value>
        public int CongestionCountValue
        {
            get { return _congestionCountValue; }
            set
            {
                if (_congestionCountValue != value)
                {
                    _congestionCountValue = value;
                    // Same cap as spectral_rssi: a value of 130 is stored as 100.
                    if (_congestionCountValue > 100)
                    {
                        _congestionCountValue = 100;
                    }
                    RaiseChanged("CongestionCountValue");
                }
            }
        }

        /// <summary>
        /// InterferenceCountValue
        /// </summary>
        /// <value>The interference count value.</value>
        public int InterferenceCountValue
        {
            get { return _interferenceCountValue; }
            set
            {
                if (_interferenceCountValue != value)
                {
                    _interferenceCountValue = value;
                    if (_interferenceCountValue > 100)
                    {
                        _interferenceCountValue = 100;
                    }
                    RaiseChanged("InterferenceCountValue");
                }
            }
        }
        /// <summary>
        /// Raises the changed.
        /// </summary>
        /// <param name="prop">The prop.</param>
        private void RaiseChanged(string prop)
        {
            // With no subscribers the event is null, so a change is stored silently.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
    }
}
