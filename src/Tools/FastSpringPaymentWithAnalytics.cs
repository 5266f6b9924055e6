/*
 * Builds FastSpring checkout links that carry a price in cents and, when a user id is known, an
 * analytics session id. It also forwards that session to an analytics sender. The two static
 * factories differ only in the base URL they put before the caller's URL ending, and the private
 * constructor joins the two once. SetPaymentSessionGuid stores the session id that both
 * GenerateLink and SendAnalytics read, so calling it before either keeps the link and the
 * analytics on the same session.
 */
using System;
using System.Text;
using Common.Features;

namespace Common.Tools
{
    public class FastSpringPaymentWithAnalytics : IWebPaymentWithAnalytics
    {
        private readonly IBusinessFeature _particularGoldPackFeature;
        private readonly PaymentParametersProvider _paymentParametersProvider;
        /// <summary>
        /// Starts as Guid.Empty and stays mutable so that a session can be assigned after
        /// construction.
        /// </summary>
        private Guid _analyticSessionGuid;
        private readonly IWebPaymentAnalyticsSender _webPaymentAnalyticsSender;
        /// <summary>
        /// Read once from the provider at construction; a null provider leaves it null, which drops
        /// the referrer from every link.
        /// </summary>
        private readonly string _userGuid;
        private readonly string _url;

        private const string OneStepUrlBase = "https://sites.fastspring.com/obsania/checkout/";
        private const string TwoStepUrlBase = "https://sites.fastspring.com/obsania/product/";

        public static FastSpringPaymentWithAnalytics CreateOneStepPayment(
            string urlEnd,
            IBusinessFeature particularGoldPackFeature, 
            PaymentParametersProvider paymentParametersProvider, 
            IWebPaymentAnalyticsSender webPaymentAnalyticsSender)
        {
            return new FastSpringPaymentWithAnalytics(
                OneStepUrlBase, 
                urlEnd, 
                particularGoldPackFeature, 
                paymentParametersProvider, 
                webPaymentAnalyticsSender);
        }

        public static FastSpringPaymentWithAnalytics CreateTwoStepPayment(
            string urlEnd,
            IBusinessFeature particularGoldPackFeature,
            PaymentParametersProvider paymentParametersProvider,
            IWebPaymentAnalyticsSender webPaymentAnalyticsSender)
        {
            return new FastSpringPaymentWithAnalytics(
                TwoStepUrlBase,
                urlEnd,
                particularGoldPackFeature,
                paymentParametersProvider,
                webPaymentAnalyticsSender);
        }

        private FastSpringPaymentWithAnalytics(
            string urlBase,
            string urlEnd,
            IBusinessFeature particularGoldPackFeature,
            PaymentParametersProvider paymentParametersProvider,
            IWebPaymentAnalyticsSender webPaymentAnalyticsSender)
        {
            _url = urlBase + urlEnd;
            _particularGoldPackFeature = particularGoldPackFeature;
            _paymentParametersProvider = paymentParametersProvider;
            _webPaymentAnalyticsSender = webPaymentAnalyticsSender;
            _userGuid = paymentParametersProvider?.UserGuid;
        }

        public string GenerateLink(double priceInDollars = 9.99)
        {
            // Goes through decimal so the cents come out exact: 9.99 becomes 9.99m, and times 100
            // that gives 999. Math.Round uses banker's rounding, so 12.345 gives 12.34 and then
            // 1234 cents.
            int priceInCents = Convert.ToInt32(Math.Round(Convert.ToDecimal(priceInDollars), 2) * 100);
            StringBuilder builder = new StringBuilder(_url);
            if (!string.IsNullOrEmpty(_userGuid))
            {
                // The referrer holds only the session id, serialized under key t; the user id only
                // decides whether a referrer is added at all.
                string referrer = ObjectToBase64EncodedJsonSerializator.Serialize(
                    new
                    {
                        t = _analyticSessionGuid.ToString()
                    }
                );
                
                builder.AppendFormat("?tags=total={0}&referrer={1}", priceInCents, referrer); 
            } 
            else
            {
                builder.AppendFormat("?tags=total={0}", priceInCents); 
            }

            return builder.ToString();
        }

        public void SetPaymentSessionGuid(Guid guid)
        {
            _analyticSessionGuid = guid;
        }

        public void SendAnalytics()
        {
            // Returns early until SetPaymentSessionGuid has supplied a non-empty id; if the sender
            // is null, the send is skipped as well.
            if (_analyticSessionGuid == Guid.Empty)
            {
                return;
            }

            _webPaymentAnalyticsSender?.Send(_paymentParametersProvider, _analyticSessionGuid, _particularGoldPackFeature);
        }
    }
}
