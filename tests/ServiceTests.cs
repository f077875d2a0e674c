using System.Collections.ObjectModel;
using System.IO;
using Brilerel.SpectralAnalyser.Models;
using Brilerel.SpectralAnalyser.Services;
using Xunit;

namespace Brilerel.Tests
{
    public class ServiceTests
    {
        private static ObservableCollection<Analyser> WithHistory(params int[][] histories)
        {
            var list = new ObservableCollection<Analyser>();
            foreach (int[] history in histories)
            {
                list.Add(new Analyser { Channel = list.Count * 5 + 1, HistoryCongestionData = history });
            }
            return list;
        }

        [Fact]
        public void FindRecommendCH_PicksLowestMean()
        {
            Assert.Equal(2, AnalyserTool.FindRecommendCH(WithHistory(new[] { 50, 10 }, new[] { 20, 20 }, new[] { 40 })));
            Assert.Equal(1, AnalyserTool.FindRecommendCH(WithHistory(new[] { 20 }, new[] { 10, 30 })));
            Assert.Equal(3, AnalyserTool.FindRecommendCH(WithHistory(new[] { 5 }, new[] { 1 }, new int[0])));
        }

        [Fact]
        public void XmlUtility_WritesAndReadsBack_MissingFileGivesNull()
        {
            string file = Path.GetTempFileName();
            XmlUtility.ObjectToXml(file, new AnalyserConfigure { Times = 3, TimeSpan = 10000 });
            AnalyserConfigure read = XmlUtility.XmlToObject<AnalyserConfigure>(file);
            Assert.Equal(3, read.Times);
            Assert.Equal(10000, read.TimeSpan);
            File.Delete(file);
            Assert.Null(XmlUtility.XmlToObject<AnalyserConfigure>(file));
        }
    }
}
