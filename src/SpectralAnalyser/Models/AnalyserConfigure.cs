/*
 * Serializable settings pair of two unchecked integers.
 */
using System;

namespace Brilerel.SpectralAnalyser.Models
{
    [Serializable]
    public class AnalyserConfigure
    {
        public int Times { get; set; }
        public int TimeSpan { get; set; }
    }
}
