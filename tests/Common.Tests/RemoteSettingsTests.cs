/*
 * Tests remote settings that come from the shared local server, with a local file copy and an
 * in-code default as fallbacks, and the price providers that pick one country's entry from that
 * JSON. Prices are keyed by comma-separated country codes plus an all_others entry; a country code
 * matches whatever its case, and a country with no entry gets all_others. The constructor sets the
 * server to return PricesJson. Dispose removes the temp folder of this test instance.
 */
using System;
using System.IO;
using System.Reflection;
using Common.Services;
using Common.Services.SettingsRetrievers;
using Common.Tools.AutonomousRemoteSettings;
using Xunit;

namespace Common.Tests
{
    [Collection("LocalServer")]
    public class RemoteSettingsTests : IDisposable
    {
        /// <summary>
        /// The type each price entry deserializes into; the tests read only Unlimited.
        /// </summary>
        public class Prices
        {
            public double Unlimited { get; set; }
        }

        /// <summary>
        /// Subclass that makes the base provider's protected InitCountryPacksPrices step and its
        /// LocalPacksPrices result reachable from the tests.
        /// </summary>
        private class PriceProvider : BasePackPriceProvider<Prices>
        {
            public PriceProvider(IAutonomousRemoteSettings settings, string country) : base(settings, country) { }

            public Prices Get()
            {
                InitCountryPacksPrices();
                return LocalPacksPrices;
            }
        }

        private const string PricesJson = "{\"US,CA\":{\"Unlimited\":29.95},\"all_others\":{\"Unlimited\":19.95}}";

        private readonly LocalServer _server;
        /// <summary>
        /// A new GUID folder for each test instance keeps each test's local copy apart; the
        /// settings class writes the file, not the test.
        /// </summary>
        private readonly string _localCopy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "prices.json");

        public RemoteSettingsTests(LocalServer server)
        {
            _server = server;
            _server.Reset(200, PricesJson);
        }

        public void Dispose()
        {
            // Deletes the whole GUID folder, but only when the file exists inside it.
            if (File.Exists(_localCopy)) Directory.Delete(Path.GetDirectoryName(_localCopy), true);
        }

        private AutonomousRemoteSettings Settings()
        {
            // Each call builds a new settings object on the same URL and local path, with a
            // default that gives all_others 9.95. State passes between calls only through the
            // local file.
            return new AutonomousRemoteSettings(_server.Url + "prices.json", _localCopy, "{\"all_others\":{\"Unlimited\":9.95}}");
        }

        [Fact]
        public void CountryPricesComeFromTheRemoteThenTheLocalCopyThenTheDefault()
        {
            // "ca" matches the US,CA entry despite its lower case; FR has no entry and gets
            // all_others, 19.95.
            Assert.Equal(29.95, new LocalPackPricesProvider<Prices>(Settings(), "ca").GetLocalPackPrices().Unlimited);
            Assert.Equal(19.95, new LocalPackPricesProvider<Prices>(Settings(), "FR").GetLocalPackPrices().Unlimited);

            // While the server fails, the price comes from the local copy saved by the earlier
            // successful fetch; once that file is deleted, the in-code default 9.95 is used.
            _server.Reset(503, "");
            Assert.Equal(29.95, new LocalPackPricesProvider<Prices>(Settings(), "US").GetLocalPackPrices().Unlimited);
            File.Delete(_localCopy);
            Assert.Equal(9.95, new LocalPackPricesProvider<Prices>(Settings(), "US").GetLocalPackPrices().Unlimited);
        }

        [Fact]
        public void BasePriceProviderMatchesCountriesOnce()
        {
            var provider = new PriceProvider(Settings(), "us");
            Assert.Equal(29.95, provider.Get().Unlimited);
            // The new remote data would give 1, yet the second Get still returns 29.95, because
            // this provider finds its country's prices once and keeps them.
            _server.Reset(200, "{\"US\":{\"Unlimited\":1}}");
            Assert.Equal(29.95, provider.Get().Unlimited);
        }

        [Fact]
        public void PricesWithoutMatchOrAllOthersThrow()
        {
            // FR has no match and there is no all_others entry, so both providers throw.
            // Assert.Throws requires exactly Exception, not a subclass.
            _server.Reset(200, "{\"DE\":{\"Unlimited\":1}}");
            Assert.Throws<Exception>(() => new LocalPackPricesProvider<Prices>(Settings(), "FR").GetLocalPackPrices());
            Assert.Throws<Exception>(() => new PriceProvider(Settings(), "FR").Get());
        }

        [Fact]
        public void OldRemoteSettingsKeepTheirOwnLocalCopy()
        {
            // The old settings class returns the raw JSON text; after the server fails, it returns
            // the same text from its local copy.
            var settings = new PackPricesAutonomousRemoteSettings_Old(_server.Url + "prices.json", _localCopy, "default");
            Assert.Equal(PricesJson, settings.Settings);
            _server.Reset(503, "");
            Assert.Equal(PricesJson, settings.Settings);
        }

        [Fact]
        public void RetrieversFallBackToTheirDefaults()
        {
            // Both retrievers return the remote body unchanged, and the first request's User-Agent
            // is built as the entry assembly's name, a slash, then its version.
            _server.Reset(200, "{\"Enabled\":true}");
            var feedback = new FeedbackSettingsRetriever(_server.Url + "feedback");
            var web = new WebSettingsRetriever(new EmbeddedResourceRetriever(), _server.Url + "web");
            Assert.Equal("{\"Enabled\":true}", feedback.GetSettings());
            Assert.Equal("{\"Enabled\":true}", web.GetSettings());
            var program = Assembly.GetEntryAssembly().GetName();
            Assert.Equal(program.Name + "/" + program.Version, _server.Requests[0].UserAgent);

            // When the server fails, each retriever uses its own default: the feedback one reports
            // Enabled false, the web one an empty JSON object, which is compared after trimming
            // whitespace.
            _server.Reset(503, "");
            Assert.Equal("{\"Enabled\":false}", feedback.GetSettings());
            Assert.Equal("{}", web.GetSettings().Trim());
        }

        [Fact]
        public void GetRequesterGivesTheBodyOrEmpty()
        {
            // GetRequester takes either a string or a Uri and returns the body on success and an
            // empty string on a 503.
            _server.Reset(200, "body");
            Assert.Equal("body", new GetRequester(_server.Url + "get").GetResult());
            _server.Reset(503, "");
            Assert.Equal(string.Empty, new GetRequester(new Uri(_server.Url + "get")).GetResult());
        }
    }
}
