/*
 * IStatisticsSender that transmits nothing: each Send ignores the bytes and only writes an error
 * through the shared static class logger.
 */
using NLog;

namespace Common.Statistics.QualityStatistics
{
    public class DummyStatisticsSender : IStatisticsSender
    {
        public static Logger Logger = LogManager.GetCurrentClassLogger();

        public void Send(byte[] byteData)
        {
            Logger.Error("QualityStatisticsMessage sended by DummyStatisticsSender. If you see this message in production log - check StatisticsCollector initialization");
        }
    }
}
