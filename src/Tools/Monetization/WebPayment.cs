using System;

namespace Common.Tools.Monetization {
    /// <summary>
    /// A payment whose link is made for one analytics session.
    /// </summary>
    public abstract class WebPayment {
        protected readonly IWebPaymentAnalyticsSender WebPaymentAnalyticsSender;

        protected WebPayment(IWebPaymentAnalyticsSender webPaymentAnalyticsSender) {
            WebPaymentAnalyticsSender = webPaymentAnalyticsSender;
        }

        public Guid AnalyticSessionGuid { get; set; }

        public abstract string GenerateLink();
    }
}
