using System;

namespace Common.Tools {
    /// <summary>
    /// A payment whose link carries an analytics session, and whose analytics are sent for that
    /// session once it is set.
    /// </summary>
    public interface IWebPaymentWithAnalytics : IWebPayment {
        void SetPaymentSessionGuid(Guid guid);
        void SendAnalytics();
    }
}
