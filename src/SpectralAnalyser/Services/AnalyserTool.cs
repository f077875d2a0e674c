/*
 * Picks a recommended channel by averaging each analyser's congestion history and choosing the
 * lowest average among channels that have any history. The answer is a one-based position in the
 * list, not the Channel property of the chosen item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Brilerel.SpectralAnalyser.Models;

namespace Brilerel.SpectralAnalyser.Services
{
    public class AnalyserTool
    {
        public static int FindRecommendCH(ObservableCollection<Analyser> AllAnalyserList)
        {
            // Default answer when no entry qualifies.
            int RecommendCH = 1;
            int totalcount = AllAnalyserList.Count;
            double CongestionValue = 0;
            List<Double> ListForCongestionValueAver = new List<Double>();

            for (int i = 0; i < totalcount; i++)
            {
                int Total = 0;
                for (int j = 0; j < AllAnalyserList[i].HistoryCongestionData.Count; j++)
                {
                    Total += AllAnalyserList[i].HistoryCongestionData[j];
                }
                if (AllAnalyserList[i].HistoryCongestionData.Count > 0)
                {
                    // The mean keeps its fraction, so history 3, 4, 4 averages to 3.67.
                    CongestionValue = (double)Total / AllAnalyserList[i].HistoryCongestionData.Count;
                }
                else
                {
                    // A channel with no history is marked -1 and is never recommended.
                    CongestionValue = -1;
                }
                ListForCongestionValueAver.Add(CongestionValue);
            }

            // Stays 1 when the list is empty or no channel has history.
            double minvalue = double.MaxValue;
            for (int k = 0; k < totalcount; k++)
            {
                // The strict less-than keeps the earliest entry on ties. With averages 5, -1, 2,
                // 2, position 3 wins and the second 2 does not replace it. An average that comes
                // out as exactly -1 is skipped just like a channel with no history.
                if (ListForCongestionValueAver[k] < minvalue && ListForCongestionValueAver[k] != -1)
                {
                    minvalue = ListForCongestionValueAver[k];
                    // The index is shifted by one, so list position 0 is reported as channel 1.
                    RecommendCH = k + 1;
                }
            }

            return RecommendCH;
        }
    }
}
