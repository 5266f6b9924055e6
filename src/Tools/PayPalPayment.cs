/*
 * Builds PayPal hosted-button links that carry the button id, a two-decimal amount, an optional
 * analytics session id and a PayPal locale taken from the user's culture. It also sends the
 * session to an analytics sender. SetPaymentSessionGuid stores the session id that both
 * GenerateLink and SendAnalytics read, so setting it first keeps the link and the analytics on the
 * same session. The locale passes from the culture name through ExtractCountryCode and then
 * through ConvertToPayPalCountry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Common.Features;

namespace Common.Tools
{
    public class PayPalPayment : IWebPaymentWithAnalytics
    {
        private readonly IBusinessFeature _particularGoldPackFeature;
        private readonly PaymentParametersProvider _paymentParametersProvider;
        private readonly IWebPaymentAnalyticsSender _webPaymentAnalyticsSender;
        private readonly string _buttonId;
        private Guid _analyticSessionGuid;
        private const string UrlBase = "https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick";

        /// <summary>
        /// Maps codes produced by ExtractCountryCode to the codes PayPal expects; for example, a
        /// two-letter culture name such as "uk" is upper-cased to "UK" and mapped here to "UA".
        /// </summary>
        private static readonly Dictionary<string, string> _convertToPayPalCountryCodes = new Dictionary<string, string>
        {
            {"UK", "UA"},
            // Denmark's country code in PayPal is "DK", but .NET returns "DA" for Denmark.
            {"DA", "DK"}
        };

        public PayPalPayment(
            string buttonId,
            IBusinessFeature particularGoldPackFeature,
            PaymentParametersProvider paymentParametersProvider,
            IWebPaymentAnalyticsSender webPaymentAnalyticsSender)
        {
            _analyticSessionGuid = Guid.Empty;
            _buttonId = buttonId;
            _particularGoldPackFeature = particularGoldPackFeature;
            _paymentParametersProvider = paymentParametersProvider;
            _webPaymentAnalyticsSender = webPaymentAnalyticsSender;
        }

        public string GenerateLink(double priceInDollars)
        {
            StringBuilder link = new StringBuilder(UrlBase);
            link.AppendFormat("&hosted_button_id={0}", _buttonId);
            // F2 with the invariant culture keeps a dot separator and two decimals whatever the
            // current culture is, so 5 becomes "5.00".
            link.AppendFormat("&amount={0}", priceInDollars.ToString("F2", CultureInfo.InvariantCulture));

            // The provider is dereferenced here without a null check, so it must be supplied; the
            // user id only decides whether the session id is added.
            if (!string.IsNullOrEmpty(_paymentParametersProvider.UserGuid))
            {
                string serializedGuid = ObjectToBase64EncodedJsonSerializator.Serialize(new {
                    t = _analyticSessionGuid.ToString()
                });
                link.Append(string.Format("&custom={0}", serializedGuid));
            }

            if (!string.IsNullOrEmpty(_paymentParametersProvider.CultureName))
            {
                link.AppendFormat("&lc={0}", ConvertToPayPalCountry(ExtractCountryCode(_paymentParametersProvider.CultureName)));
            }

            return link.ToString();
        }

        public void SetPaymentSessionGuid(Guid guid)
        {
            _analyticSessionGuid = guid;
        }

        public void SendAnalytics()
        {
            if (_analyticSessionGuid == Guid.Empty)
            {
                return;
            }

            _webPaymentAnalyticsSender.Send(_paymentParametersProvider, _analyticSessionGuid, _particularGoldPackFeature);
        }

        private static string ConvertToPayPalCountry(string twoLettersCountryCode)
        {
            // Null and codes absent from the table pass through unchanged.
            if (twoLettersCountryCode == null || !_convertToPayPalCountryCodes.ContainsKey(twoLettersCountryCode))
            {
                return twoLettersCountryCode;
            }

            return _convertToPayPalCountryCodes[twoLettersCountryCode];
        }

        /// <summary>
        /// Converts a .NET culture name (e.g. "en-US") to the two-letter ISO country code (e.g. "US"), that is needed for PayPal.
        /// </summary>
        private static string ExtractCountryCode(string cultureName)
        {
            if (string.IsNullOrEmpty(cultureName))
            {
                return null;
            }

            // Longer names take the first hyphen followed by two capitals, so "en-US" gives "US".
            // A name with no such part, such as "fil", gives null, and GenerateLink then writes an
            // empty lc value.
            if (cultureName.Length > 2)
            {
                Match regexMatch = Regex.Match(cultureName, @"-([A-Z]{2})");
                return regexMatch.Success ? regexMatch.Groups[1].Value : null;
            }

            // A name of one or two characters is upper-cased as it is, so "da" becomes "DA" before
            // the table lookup.
            return cultureName.ToUpperInvariant();
        }
    }
}
