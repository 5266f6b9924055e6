/*
 * Checks that the quality-statistics config loader fetches its XML config from the shared local
 * server, caches it in a per-user application-data file and falls back to a default, and that the
 * sender posts only while that config is enabled. Each test first sets the server's reply with
 * Reset, then acts. The constructor deletes the cache file, so each test starts with no cached
 * config. The collection attribute groups these tests with the others that use the local server,
 * so xUnit does not run them in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Common.Statistics.QualityStatistics;
using Common.Tools;
using Xunit;

namespace Common.Tests
{
    [Collection("LocalServer")]
    public class QualityStatisticsTests
    {
        /// <summary>
        /// The file the loader is expected to write as its cache; the tests check only whether it
        /// exists, not what it holds.
        /// </summary>
        private static readonly string CacheFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "DravotoVideoDownloader", "Configs", "qualityConfig.xml");

        private readonly LocalServer _server;

        public QualityStatisticsTests(LocalServer server)
        {
            _server = server;
            File.Delete(CacheFile);
        }

        /// <summary>
        /// Builds the XML reply; SecondsToNextCheck sets how long the cached copy counts as fresh,
        /// so 0 makes the next load fetch again and 3600 keeps the cache.
        /// </summary>
        private static string Config(string enabled, int secondsToNextCheck)
        {
            return "<Config><IsEnabled>" + enabled + "</IsEnabled><SendRatio>100</SendRatio><SecondsToNextCheck>"
                + secondsToNextCheck + "</SecondsToNextCheck></Config>";
        }

        /// <summary>
        /// A new loader on every call shows that caching works through the file, not through state
        /// kept in one loader object.
        /// </summary>
        private static QualityStatisticsConfigLoader Loader()
        {
            return new QualityStatisticsConfigLoader(new WebClient(), new XmlSerializer<QualityStatisticsConfig>());
        }

        [Fact]
        public void RemoteConfigIsCachedWhileFresh()
        {
            _server.Reset(200, Config("true", 3600));
            var config = Loader().LoadConfig();
            Assert.True(config.IsValid && config.IsEnabled);
            Assert.Equal(100, config.SendRatio);
            Assert.Equal("http://203.0.113.10/quality_statistics.config", Assert.Single(_server.Requests).Url);
            Assert.True(File.Exists(CacheFile));

            // The server now replies with IsEnabled false; an equal result and no request show
            // that the second loader read the cached file instead.
            _server.Reset(200, Config("false", 3600));
            Assert.Equal(config, Loader().LoadConfig());
            Assert.Empty(_server.Requests);
        }

        [Fact]
        public void StaleCacheIsReloaded()
        {
            // With 0 seconds the cached copy is stale at once, so the next loader fetches again
            // and sees the disabled config; Single checks that exactly one request followed the
            // Reset.
            _server.Reset(200, Config("true", 0));
            Loader().LoadConfig();
            _server.Reset(200, Config("false", 3600));
            Assert.False(Loader().LoadConfig().IsEnabled);
            Assert.Single(_server.Requests);
        }

        [Fact]
        public void InvalidOrUnreachableConfigGivesDefault()
        {
            // Three failures, a value that does not parse as a bool, a body that is not XML and a
            // 503 status, each give the Default config, and none of them leaves a cache file.
            _server.Reset(200, "<Config><IsEnabled>yes</IsEnabled></Config>");
            Assert.Equal(QualityStatisticsConfig.Default, Loader().LoadConfig());
            _server.Reset(200, "not xml");
            Assert.Equal(QualityStatisticsConfig.Default, Loader().LoadConfig());
            _server.Reset(503, "");
            Assert.Equal(QualityStatisticsConfig.Default, Loader().LoadConfig());
            Assert.False(File.Exists(CacheFile));
        }

        [Fact]
        public void SenderPostsOnlyWhenEnabled()
        {
            // One sender and one loader serve both halves; because SecondsToNextCheck is 0, each
            // Send loads the config again before deciding whether to post.
            var sender = new QualityStatisticsSender(Loader(), new WebClient());
            _server.Reset(200, Config("true", 0));
            sender.Send(Encoding.ASCII.GetBytes("statistics"));
            var post = _server.Requests.Last();
            Assert.Equal("http://203.0.113.10/quality_selection.php", post.Url);
            Assert.Equal("statistics", post.Body);

            // With the config disabled, the request list may hold a config fetch but no post to
            // the statistics endpoint.
            _server.Reset(200, Config("false", 0));
            sender.Send(Encoding.ASCII.GetBytes("statistics"));
            Assert.DoesNotContain(_server.Requests, request => request.Url.EndsWith("quality_selection.php"));
        }
    }
}
