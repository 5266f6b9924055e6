/*
 * Sends a payment's analytics by building a new IntermediateAnalyticsSender on each call. It is
 * built from the stored environment provider, the payment's parameters and the gold pack feature,
 * then sent for the given session.
 */
using System;
using Common.Features;

namespace Common.Tools {
    /// <summary>
    /// Hands each payment's analytics on to an IntermediateAnalyticsSender for the environment.
    /// </summary>
    public class WebPaymentAnalyticsSender : IWebPaymentAnalyticsSender {
        private readonly IEnvironmentProvider _environmentProvider;

        public WebPaymentAnalyticsSender(IEnvironmentProvider environmentProvider) {
            _environmentProvider = environmentProvider;
        }

        public void Send(PaymentParametersProvider paymentParametersProvider, Guid analyticSessionGuid, IBusinessFeature particularGoldPackFeature) {
            new IntermediateAnalyticsSender(_environmentProvider, paymentParametersProvider, particularGoldPackFeature).Send(analyticSessionGuid);
        }
    }
}
