// Stand-in for the analytics library (Analytics, Analytics.Events.FVC): the analytics server is
// not here, so the only IAnalytics records the events it is handed.
using System.Collections.Generic;

namespace Analytics
{
    public interface IAnalytics
    {
        void HandleEvent(object analyticsEvent);
    }

    /// <summary>
    /// Keeps each event it is handed, in order, so a caller can read them back.
    /// </summary>
    public class RecordingAnalytics : IAnalytics
    {
        public List<object> Events { get; } = new List<object>();

        public void HandleEvent(object analyticsEvent)
        {
            Events.Add(analyticsEvent);
        }
    }
}

namespace Analytics.Events.FVC
{
    public class BusinessUserDetectEvent
    {
        public BusinessUserDetectEvent(bool isBusiness, int? countOfComputers)
        {
            IsBusiness = isBusiness;
            CountOfComputers = countOfComputers;
        }

        public bool IsBusiness { get; }
        public int? CountOfComputers { get; }
    }

    public class DefaultPaypalPaymentLinkGeneratedEvent
    {
    }
}
