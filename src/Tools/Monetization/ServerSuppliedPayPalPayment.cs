/*
 * Builds a PayPal payment link for one product by asking a remote URL-provider service for it, and
 * falls back to a fixed PayPal checkout link when that request fails. GenerateLink derives a
 * country code from the culture name, maps a few codes to PayPal's codes, packs the analytics
 * session guid as Base64 JSON, and fills these into the production or staging URL template. The
 * response body of that request is returned as the link itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text.RegularExpressions;
using Analytics;
using Analytics.Events.FVC;
using Common.Tools.Web;

namespace Common.Tools.Monetization {
    public class ServerSuppliedPayPalPayment : WebPayment {
        private const string UrlBase = "https://pay.shop.example/paypal_payment_url_provider.php?price={0}&country={1}&custom={2}&product_name={3}&currency={4}";
        private const string UrlBaseStaging = "https://staging-pay.shop.example/paypal_payment_url_provider.php?price={0}&country={1}&custom={2}&product_name={3}&currency={4}";

        private readonly string _productId;
        private readonly double _paymentAmount;
        private readonly string _cultureName;
        private readonly IEnvironmentProvider _environmentProvider;
        private readonly IAnalytics _analytics;
        private readonly HttpClient _httpClient;
        private readonly string _currency;
        /// <summary>
        /// Lookup from extracted code to PayPal code, e.g. "UK" becomes "UA".
        /// </summary>
        private readonly Dictionary<string, string> _convertToPayPalCountryCodes =  new Dictionary<string, string>() {{"UK", "UA"}, {"DA", "DK"}};

        public ServerSuppliedPayPalPayment(string productId, double paymentAmount, string cultureInfo, IWebPaymentAnalyticsSender webPaymentAnalyticsSender, IEnvironmentProvider environmentProvider, 
            IAnalytics analytics, HttpClient httpClient, string currency):base(webPaymentAnalyticsSender) {
            // Starts as the empty guid, and that value is what GenerateLink sends in the custom
            // field unless it is set later.
            AnalyticSessionGuid = Guid.Empty;
            _productId = productId;
            _paymentAmount = paymentAmount;
            _cultureName = cultureInfo;
            _environmentProvider = environmentProvider;
            _analytics = analytics;
            _httpClient = httpClient;
            _currency = currency;
        }

        public override string GenerateLink() {
            string urlFormat = _environmentProvider.GetEnvironment() == EnvironmentType.Production ? UrlBase :UrlBaseStaging;
            string payPalCountry = ConvertToPayPalCountry(ExtractCountryCode(_cultureName));
            string customAsBase64 = ObjectToBase64EncodedJsonSerializator.Serialize(new { AnalyticsGuid = AnalyticSessionGuid.ToString() });
            // Invariant formatting keeps the amount as "9.99" rather than "9,99" under any thread
            // culture.
            string url = string.Format(urlFormat, _paymentAmount.ToString(CultureInfo.InvariantCulture), payPalCountry, customAsBase64, _productId, _currency);

            string result = string.Empty;
            try {
                // Without an injected client, each call creates a new client with
                // ProgramIdentificatorHandler.
                HttpClient httpClient = _httpClient ?? new HttpClient(new ProgramIdentificatorHandler());
                // Blocking on Result wraps failures in AggregateException, so the filter below
                // tests InnerException; other failures propagate.
                result = httpClient.GetStringAsync(url).Result;
            }
            catch (Exception e) when(e.InnerException is HttpRequestException || e.InnerException is System.Threading.Tasks.TaskCanceledException) {
                // The fallback link carries only the amount, not the product, country or currency.
                result = $"https://www.paypal.com/cgi-bin/webscr?cmd=_xclick&business=billing@shop.example&item_name=Gold%20Pack&amount={_paymentAmount.ToString(CultureInfo.InvariantCulture)}";
                _analytics?.HandleEvent(new DefaultPaypalPaymentLinkGeneratedEvent());
            }
            
            return result;
        }

        private string ConvertToPayPalCountry(string twoLettersCountryCode) {
            // Codes without an entry, and a null code, pass through unchanged.
            return twoLettersCountryCode != null && _convertToPayPalCountryCodes.ContainsKey(twoLettersCountryCode)? _convertToPayPalCountryCodes[twoLettersCountryCode]: twoLettersCountryCode;
        }

        private string ExtractCountryCode(string cultureName) {
            if (string.IsNullOrEmpty(cultureName))
                return null;
            if (cultureName.Length > 2) {
                // Case-sensitive: "en-US" yields "US", but "en-us" has no match and yields null.
                Match match = Regex.Match(cultureName, "-([A-Z]{2})");
                return match.Success ? match.Groups[1].Value : null;
            }
            // Two-letter or shorter names are taken as the code itself, e.g. "de" becomes "DE".
            return cultureName.ToUpperInvariant();
        }
    }
}
