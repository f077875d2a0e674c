/*
 * Plain data classes for a spectral sample report and its parts, with no logic. A sample message
 * carries a frequency, channel, order, loading, a one-byte interferer value and its sample data.
 * Sample data holds an RSSI and a list of interference sources, each with a type and a frequency
 * range. Separate classes pair an order with a noise value, a congestion value or a channel
 * number.
 */
namespace Brilerel.SpectralAnalyser.Models
{
    /// <summary>
    /// SPECTRAL_SAMP_INTERFERENCE
    /// </summary>
    public class SPECTRAL_SAMP_INTERFERENCE
    {
        public int order { get; set; }
        public int noise_value { get; set; }
    }

    /// <summary>
    /// SPECTRAL_SAMP_CONGESTION
    /// </summary>
    public class SPECTRAL_SAMP_CONGESTION
    {
        public int order { get; set; }
        public int congestion_value { get; set; }
    }

    /// <summary>
    /// SPECTRAL_CHANNEL_ORDER
    /// </summary>
    public class SPECTRAL_CHANNEL_ORDER
    {
        public int Channel { get; set; }
        public int Order { get; set; }
    }

    /// <summary>
    /// SPECTRAL_SAMP_MSG
    /// </summary>
    public class SPECTRAL_SAMP_MSG
    {
        public ushort freq { get; set; }
        public int channel { get; set; }
        public int order { get; set; }
        public ushort freq_loading { get; set; }
        public byte cw_interferer { get; set; }
        public SPECTRAL_SAMP_DATA samp_data { get; set; }
    }

    /// <summary>
    /// SPECTRAL_SAMP_DATA
    /// </summary>
    public class SPECTRAL_SAMP_DATA
    {
        public short spectral_rssi { get; set; }
        public INTERF_SRC_RSP interf_list { get; set; }
    }

    /// <summary>
    /// INTERF_SRC_RSP
    /// </summary>
    public class INTERF_SRC_RSP
    {
        /// <summary>
        /// This count is a separate field, and nothing here keeps it equal to the length of the
        /// interf array.
        /// </summary>
        public ushort count { get; set; }
        public INTERF_RSP[] interf { get; set; }
    }

    public class INTERF_RSP
    {
        public byte interf_type { get; set; }
        /// <summary>
        /// The frequency range is given as a minimum and a maximum, each stored as an unsigned
        /// 16-bit value.
        /// </summary>
        public ushort interf_min_freq { get; set; }
        public ushort interf_max_freq { get; set; }
    }
}
