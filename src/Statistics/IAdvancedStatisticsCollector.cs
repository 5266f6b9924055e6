/*
 * Collector contracts: the advanced one takes named values through Add and exposes a settable
 * IStatisticsSender.
 */
namespace Common.Statistics {
    public interface IStatisticsCollector {
        void SendMessage();
        void SendMessageSynchronously();
    }

    public interface IAdvancedStatisticsCollector : IStatisticsCollector
    {
        IStatisticsSender StatisticsSender { get; set; }
        void Add(string name, object o);
    }
}
