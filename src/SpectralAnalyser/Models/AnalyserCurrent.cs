/*
 * Holds the live figures for the current channel: the channel number and in-network and
 * out-of-network counts. Each setter stores the value and raises PropertyChanged only when it
 * differs from the stored one, with no range cap. ZeroSelf goes through the setters, so it raises
 * one change for each figure that was not already zero.
 */
using System.ComponentModel;

namespace Brilerel.SpectralAnalyser.Models
{
    public class AnalyserCurrent : INotifyPropertyChanged
    {
        /// <summary>
        /// This field is public, so writing it directly skips the Channel setter and raises no
        /// change event.
        /// </summary>
        public int _channel;

        /// <summary>
        /// Resetting a model that is already all zero raises no events at all.
        /// </summary>
        public void ZeroSelf()
        {
            Channel = 0;
            InNetworkCountValue = 0;
            OutNetworkCountValue = 0;
        }

        public int Channel
        {
            get { return _channel; }
            set
            {
                // Equal values are ignored, so setting the same channel twice notifies once.
                if (_channel != value)
                {
                    _channel = value;
                    RaiseChanged("Channel");
                }
            }
        }
        private int _inNetworkCountValue;
        private int _outNetworkCountValue;
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// InNetworkCountValue
        /// </summary>
        /// <value>The InNetworkCountValue.</value>
        public int InNetworkCountValue
        {
            get
            {
                return _inNetworkCountValue;
            }
            set
            {
                if (_inNetworkCountValue != value)
                {
                    _inNetworkCountValue = value;
                    RaiseChanged("InNetworkCountValue");
                }
            }
        }

        /// <summary>
        /// OutNetworkCountValue
        /// </summary>
        /// <value>The OutNetworkCountValue.</value>
        public int OutNetworkCountValue
        {
            get { return _outNetworkCountValue; }
            set
            {
                if (_outNetworkCountValue != value)
                {
                    _outNetworkCountValue = value;
                    RaiseChanged("OutNetworkCountValue");
                }
            }
        }
        /// <summary>
        /// Raises the changed.
        /// </summary>
        /// <param name="prop">The prop.</param>
        private void RaiseChanged(string prop)
        {
            // No event is raised when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
    }
}
