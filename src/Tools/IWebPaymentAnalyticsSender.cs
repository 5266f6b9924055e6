using System;
using Common.Features;

namespace Common.Tools {
    /// <summary>
    /// Sends a payment's parameters for its analytics session.
    /// </summary>
    public interface IWebPaymentAnalyticsSender {
        void Send(PaymentParametersProvider paymentParametersProvider, Guid analyticSessionGuid, IBusinessFeature particularGoldPackFeature);
    }
}
