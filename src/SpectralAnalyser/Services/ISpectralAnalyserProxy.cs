/*
 * Describes a link to the spectral analyser. It exposes the current-channel and per-channel
 * reading collections, an availability flag with its change event, and a flag for whether the
 * channel count has been fetched. Commands start a full scan, stop it, and request the current
 * channel or the channel list.
 */
using System.Collections.ObjectModel;
using Brilerel.SpectralAnalyser.Models;

namespace Brilerel.SpectralAnalyser.Services
{
    public interface ISpectralAnalyserProxy
    {
        ObservableCollection<AnalyserCurrent> CurrentAnalyserList { get; }
        ObservableCollection<Analyser> AllAnalyserList { get; }
        bool IsAvailable { get; }
        bool HasGetChannelCount { get; set; }
        event System.EventHandler IsAvailbleChanged;
        /// <summary>
        /// 发送全扫描
        /// </summary>
        void SendFullScanCommand();
        /// <summary>
        /// 发送停止
        /// </summary>
        void SendStopCommand();
        /// <summary>
        /// 发送获取当前通道
        /// </summary>
        void SendGetCurrentChannelCommand();
        /// <summary>
        /// 发送获取通道list
        /// </summary>
        void SendGetChannelListCommand();
    }
}
