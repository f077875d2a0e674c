using System;
using System.Windows;
using System.Windows.Controls;
using Atheros.Toolkit.Navigability;
using Atheros.Toolkit.Modularity;


namespace Brilerel.SpectralAnalyser.Views
{
    /// <summary>
    /// Interaction logic for WCSpectralAnalyserView.xaml
    /// </summary>
    [ViewRegistration("WCSpectralAnalyserView")]
    public partial class WCSpectralAnalyserView : UserControl
    {
        private WCSpectralAnalyserViewModel model;
        private double channelWidth;
        private double maginWidth;
        public WCSpectralAnalyserView()
        {
            InitializeComponent();
            GridforuiRssi.DataContextChanged += new DependencyPropertyChangedEventHandler(GridforuiRssi_DataContextChanged);
            GridforuiCongestion.DataContextChanged += new DependencyPropertyChangedEventHandler(GridforuiCongestion_DataContextChanged);
            GridforuiInterference.DataContextChanged += new DependencyPropertyChangedEventHandler(GridforuiInterference_DataContextChanged);
            // The handlers run before layout and before the widths below are read, so the width
            // is computed again once layout has given the list its size.
            spectralRssiListBox.SizeChanged += delegate { GridforuiRssi_DataContextChanged(spectralRssiListBox, new DependencyPropertyChangedEventArgs()); };
            model = new WCSpectralAnalyserViewModel();
            this.DataContext = model;

            // The widths come from the XAML resources, so changing a resource value changes the
            // width calculation.
            channelWidth = Convert.ToDouble(this.Resources["channelWidth"].ToString());
            maginWidth = Convert.ToDouble(this.Resources["maginWidth"].ToString());

           


        }

        /// <summary>
        /// All three handlers set the same width: the list width minus the channel column and the
        /// margin. For example, 500 - 40 - 20 = 440. ActualWidth is 0 before layout, which gives
        /// -60 until the list's SizeChanged computes it again.
        /// </summary>
        void GridforuiRssi_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            
            double actualWidth = this.spectralRssiListBox.ActualWidth;
            WCSpectralAnalyserViewModel model = this.DataContext as WCSpectralAnalyserViewModel;
            if (model != null)
            {
                model.ParaSpectralWidth = actualWidth - channelWidth - maginWidth;
            }
        }

        void GridforuiCongestion_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            
            double actualWidth = this.spectralCongestionListBox.ActualWidth;
            WCSpectralAnalyserViewModel model = this.DataContext as WCSpectralAnalyserViewModel;
            if (model != null)
            {
                model.ParaSpectralWidth = actualWidth - channelWidth - maginWidth;
            }
        }

        void GridforuiInterference_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            
            double actualWidth = this.spectralInterferenceListBox.ActualWidth;
            WCSpectralAnalyserViewModel model = this.DataContext as WCSpectralAnalyserViewModel;
            if (model != null)
            {
                model.ParaSpectralWidth = actualWidth - channelWidth - maginWidth;
            }
        }
    }
}
