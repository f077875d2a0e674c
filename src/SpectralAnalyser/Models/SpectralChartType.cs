namespace Brilerel.SpectralAnalyser.Models
{
    /// <summary>
    /// Chooses which series a chart plots.
    /// </summary>
    public enum SpectralChartType
    {
        Congestion,
        Noise
    }
}
