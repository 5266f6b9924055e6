/*
 * Checks how payments build their links and send their analytics. PayPal and FastSpring links are
 * checked for amount, locale and the Base64 JSON that carries the session. The server-supplied
 * PayPal link is checked against an in-process handler that answers the link query, and against a
 * local server answering 503, where a plain link and an event come back. Analytics posts are
 * caught by the shared LocalServer, which the constructor resets so each test sees only its own
 * requests.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Analytics;
using Analytics.Events.FVC;
using Common.Features;
using Common.Tools;
using Common.Tools.Monetization;
using GAnalytics;
using Newtonsoft.Json.Linq;
using PaymentLinkServer;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// Joins the collection that shares one LocalServer, so these tests do not run in parallel with
    /// others that use it.
    /// </summary>
    [Collection("LocalServer")]
    public class PaymentsTests
    {
        private class Environment : IEnvironmentProvider
        {
            /// <summary>
            /// Writable so a test can switch to staging; xUnit makes a new instance of the class
            /// for each test, so the change stays within that test.
            /// </summary>
            public EnvironmentType Type = EnvironmentType.Production;
            public EnvironmentType GetEnvironment() { return Type; }
        }

        private static readonly Guid Session = new Guid("6f9619ff-8b86-d011-b42d-00c04fc964ff");

        private readonly LocalServer _server;
        private readonly Environment _environment = new Environment();

        public PaymentsTests(LocalServer server)
        {
            _server = server;
            // Clears the recorded requests and restores a 200 answer after an earlier test, such
            // as the 503 one.
            _server.Reset(200, "");
        }

        private static PaymentParametersProvider Parameters(string userId, string culture)
        {
            // The country is DK in every case; the day given here is what staging analytics report
            // as installation_date.
            return new PaymentParametersProvider(new AmplitudeEventProperties { UserId = userId, Country = "DK" }, new DateTime(2017, 3, 1), culture);
        }

        private static string DecodeCustom(string base64)
        {
            // Custom and referrer values are Base64 of UTF-8 JSON whose t field holds the session.
            return (string)JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64)))["t"];
        }

        [Fact]
        public void PayPalLinkCarriesAmountSessionAndLocale()
        {
            var payment = new PayPalPayment("BUTTON", new AlwaysSayYesFeature(), Parameters("user", "da"), null);
            payment.SetPaymentSessionGuid(Session);
            var link = payment.GenerateLink(9.5);
            // 9.5 is written with two decimals, as 9.50.
            Assert.StartsWith("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=BUTTON&amount=9.50&custom=", link);
            Assert.EndsWith("&lc=DK", link);
            var custom = link.Split('&').Single(part => part.StartsWith("custom=")).Substring(7);
            Assert.Equal(Session.ToString(), DecodeCustom(custom));

            // This payment has neither a user id nor a session, and its link has no custom part;
            // lc=US follows the en-US culture, not the DK country.
            Assert.Equal("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=BUTTON&amount=19.95&lc=US",
                new PayPalPayment("BUTTON", new AlwaysSayYesFeature(), Parameters(null, "en-US"), null).GenerateLink(19.95));
        }

        [Fact]
        public void FastSpringLinkCarriesTotalInCentsAndReferrer()
        {
            var oneStep = FastSpringPaymentWithAnalytics.CreateOneStepPayment("gold", new AlwaysSayYesFeature(), Parameters("user", "en-US"), null);
            oneStep.SetPaymentSessionGuid(Session);
            var link = oneStep.GenerateLink(9.99);
            // The price goes in as cents, so 9.99 gives total=999; the session's JSON rides in
            // referrer.
            Assert.StartsWith("https://sites.fastspring.com/obsania/checkout/gold?tags=total=999&referrer=", link);
            Assert.Equal(Session.ToString(), DecodeCustom(link.Substring(link.IndexOf("referrer=") + 9)));

            // A two-step payment points at the product page instead of checkout; 12.345 gives
            // total=1234, and this link has no referrer.
            Assert.Equal("https://sites.fastspring.com/obsania/product/gold?tags=total=1234",
                FastSpringPaymentWithAnalytics.CreateTwoStepPayment("gold", new AlwaysSayYesFeature(), Parameters(null, "en-US"), null).GenerateLink(12.345));
        }

        [Fact]
        public void ServerSuppliesTheLinkForTheQuery()
        {
            // The handler builds its answer from the query, so the link shows what was sent: the
            // escaped name, 19.95, EUR, and GB taken from en-GB.
            var payment = new ServerSuppliedPayPalPayment("Gold Pack", 19.95, "en-GB", null, _environment, new RecordingAnalytics(),
                new HttpClient(new PaymentLinkServerHandler()), "EUR") { AnalyticSessionGuid = Session };
            var link = payment.GenerateLink();
            Assert.StartsWith("https://www.paypal.com/cgi-bin/webscr?cmd=_xclick&item_name=Gold%20Pack&amount=19.95&currency_code=EUR&lc=GB&custom=", link);

            var noCountry = new ServerSuppliedPayPalPayment("Gold Pack", 5, "zh-Hans", null, _environment, null,
                new HttpClient(new PaymentLinkServerHandler()), "EUR");
            // zh-Hans names no country, so the query carries an empty one.
            Assert.Contains("&lc=&", noCountry.GenerateLink());
        }

        [Fact]
        public void UnreachableLinkServerGivesThePlainLinkAndAnEvent()
        {
            var analytics = new RecordingAnalytics();
            var payment = new ServerSuppliedPayPalPayment("Gold Pack", 19.95, "da", null, _environment, analytics, null, "EUR");
            // Set before the link is asked for, so the link query fails and the payment falls back
            // to its plain link with one DefaultPaypalPaymentLinkGeneratedEvent.
            _server.Reset(503, "");
            Assert.Equal("https://www.paypal.com/cgi-bin/webscr?cmd=_xclick&business=billing@shop.example&item_name=Gold%20Pack&amount=19.95", payment.GenerateLink());
            Assert.IsType<DefaultPaypalPaymentLinkGeneratedEvent>(Assert.Single(analytics.Events));
        }

        [Fact]
        public void AnalyticsArePostedForASessionOnly()
        {
            var parameters = Parameters("user", "en-US");
            var payment = new PayPalPayment("BUTTON", new ParticularGoldPackFeature(false), parameters, new WebPaymentAnalyticsSender(_environment));
            // No session is set yet, so nothing is posted.
            payment.SendAnalytics();
            Assert.Empty(_server.Requests);

            payment.SetPaymentSessionGuid(Session);
            payment.SendAnalytics();
            var post = Assert.Single(_server.Requests);
            Assert.Equal("http://pay.payments.example/analytics/payment_analytic_writer.php", post.Url);
            // The body is a form: id carries the session and param the URL-escaped parameter JSON.
            Assert.Equal("id=" + Session + "&param=" + Uri.EscapeDataString(parameters.GenerateSerializeJson(false)), post.Body);
        }

        [Fact]
        public void StagingAnalyticsCarryTheGoldPackParameters()
        {
            // Staging sends the post to the staging analytics address.
            _environment.Type = EnvironmentType.Staging;
            var parameters = Parameters("user", "en-US");
            parameters.SetAdditionalParameter("source", "banner");
            var payment = FastSpringPaymentWithAnalytics.CreateOneStepPayment("gold", new ParticularGoldPackFeature(true), parameters, new WebPaymentAnalyticsSender(_environment));
            payment.SetPaymentSessionGuid(Session);
            // Saved so that the finally block restores it even if sending throws.
            var culture = Thread.CurrentThread.CurrentCulture;
            // The installation day stays Gregorian under a culture whose calendar is not.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                payment.SendAnalytics();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            var post = Assert.Single(_server.Requests);
            Assert.Equal("http://staging-pay.payments.example/analytics/payment_analytic_writer.php", post.Url);
            // The body is split once at &param=, and the rest is unescaped into JSON.
            var json = JObject.Parse(Uri.UnescapeDataString(post.Body.Split(new[] { "&param=" }, 2, StringSplitOptions.None)[1]));
            Assert.Equal("20170301", (string)json["installation_date"]);
            // The additional parameter set above is nested under AdditionalParameters.
            Assert.Equal("banner", (string)json["AdditionalParameters"]["source"]);
        }
    }
}
