namespace Brilerel.SpectralAnalyser.Services
{
    using System;
    using System.Collections.Generic;
    using Atheros.Remoting;
    using Brilerel.SpectralAnalyser.Models;

    /// <summary>
    /// Spectral Analyser Full Scan Command
    /// </summary>
    [MarkupCommand("FULL_SCAN")]
    public sealed class SpectralAnalyserFullScanCommand : MarkupCommandBase<Nil>
    {
        /// <summary>
        /// Initializes a new instance of the SpectralAnalyserFullScanCommand class
        /// </summary>
        public SpectralAnalyserFullScanCommand()
            : base()
        {
        }
    }

    /// <summary>
    /// Spectral Analyser Single Scan Command
    /// </summary>
    [MarkupCommand("SINGLE_SCAN")]
    public sealed class SpectralAnalyserSingleScanCommand : MarkupCommandBase<Nil>
    {
        /// <summary>
        /// Initializes a new instance of the SpectralAnalyserSingleScanCommand class
        /// </summary>
        public SpectralAnalyserSingleScanCommand()
            : base()
        {
        }
    }

    /// <summary>
    /// Spectral Analyser Stop Scan Command
    /// </summary>
    [MarkupCommand("STOP_SCAN")]
    public sealed class SpectralAnalyserStopCommand : MarkupCommandBase<Nil>
    {
        /// <summary>
        /// Initializes a new instance of the SpectralAnalyserStopCommand class
        /// </summary>
        public SpectralAnalyserStopCommand()
            : base()
        {
        }
    }

     /// <summary>
    /// Spectral Analyser Get Current Channel Command
    /// </summary>
    [MarkupCommand("GET_CURRENT_CHANNEL")]
    public sealed class SpectralAnalyserGetCurrentChannelCommand : MarkupCommandBase<Nil>
    {
        /// <summary>
        /// Initializes a new instance of the SpectralAnalyserGetCurrentChannelCommand class
        /// </summary>
        public SpectralAnalyserGetCurrentChannelCommand()
            : base()
        {
        }
    }


    /// <summary>
    /// Requests the channel list from the remote service; the attribute string is the markup name
    /// the service matches, so renaming the class is harmless but changing the string breaks the
    /// mapping.
    /// </summary>
    [MarkupCommand("GET_CHANNEL_LIST")]
    public sealed class SpectralAnalyserGetChannelListCommand : MarkupCommandBase<Nil>
    {
        /// <summary>
        /// Initializes a new instance of the SpectralAnalyserGetChannelListCommand class
        /// </summary>
        public SpectralAnalyserGetChannelListCommand()
            : base()
        {
        }
    }

    /// <summary>
    /// Spectral Analyser Event Sample Data
    /// </summary>
    [MarkupEvent("SPECTRAL_ANALYSER_SAMPLE_DATA")]
    public class SpectralAnalyserSampleData : MarkupEventBase<SPECTRAL_SAMP_MSG>
    {
    
    }

    /// <summary>
    /// Spectral Analyser Event Interference Data
    /// </summary>
    [MarkupEvent("SPECTRAL_ANALYSER_SAMPLE_DATA_INTERFERENCE")]
    public class SpectralAnalyserSampleDataInterference : MarkupEventBase<SPECTRAL_SAMP_INTERFERENCE>
    {

    }

    /// <summary>
    /// Spectral Analyser Event Congestion Data
    /// </summary>
    [MarkupEvent("SPECTRAL_ANALYSER_SAMPLE_DATA_CONGESTION")]
    public class SpectralAnalyserSampleDataCongestion : MarkupEventBase<SPECTRAL_SAMP_CONGESTION>
    {
    }

    /// <summary>
    /// Returns Current Channel
    /// </summary>
    [MarkupEvent("SPECTRAL_ANALYSER_CURRENT_CHANNEL_DATA")]
    public class SpectralAnalyserCurrentChannelData : MarkupEventBase<string>
    {
    }

    /// <summary>
    /// Returns Channel List
    /// </summary>
    [MarkupEvent("SPECTRAL_ANALYSER_CHANNEL_LIST_DATA")]
    public class SpectralAnalyserChannelListData : MarkupEventBase<string>
    {
    }

    /// <summary>
    /// Carries the channel order for both bands as a typed list, unlike the plain string payloads
    /// of the other channel events.
    /// </summary>
    [MarkupEvent("SPECTRAL_ANALYSER_CHANNEL_LIST_DATA_2G5G")]
    public sealed class SpectralAnalyserChannelListData2G5G : MarkupEventBase<List<SPECTRAL_CHANNEL_ORDER>>
    {
    }

    #region Event Notification
    /// <summary>
    /// Raised by the remote service when the adapter is removed; the payload is a string and no
    /// handler in this view reads it.
    /// </summary>
    [MarkupEvent("CARD_PLUG_OUT")]
    public class SpectralAnalyserCardPlugOut : MarkupEventBase<string>
    {
    }

    /// <summary>
    /// Raised when an adapter is inserted; the event name must match what the service sends, not
    /// the class name.
    /// </summary>
    [MarkupEvent("CARD_PLUG_IN")]
    public class SpectralAnalyserCardPlugIn : MarkupEventBase<string>
    {
    }

    /// <summary>
    /// Radio state notification, raised when the adapter's radio is switched on.
    /// </summary>
    [MarkupEvent("RADIO_ON")]
    public class SpectralAnalyserRadioOn : MarkupEventBase<string>
    {
    }

    /// <summary>
    /// Counterpart of the radio-on event, also with a string payload.
    /// </summary>
    [MarkupEvent("RADIO_OFF")]
    public class SpectralAnalyserRadioOff : MarkupEventBase<string>
    {
    }

    #endregion
}
