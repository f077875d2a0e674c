/*
 * Holds one shared static limit that stays zero until assigned.
 */
namespace Brilerel.SpectralAnalyser.Models
{
    public class AnalyserConstData
    {
        public static int ChannelCountMax;    //Spectral分析仪一次最大通道数
    }
}
