/*
 * Supplies the quality-statistics settings. It prefers a cached copy in the user's
 * application-data folder and fetches from a remote URL when no cached copy loads or its
 * next-check time has passed. LoadConfig runs the whole flow: read the local copy, fetch and parse
 * the remote copy if needed, save a valid remote result, and fall back to
 * QualityStatisticsConfig.Default otherwise. The cached copy is written and read through the
 * injected serializer, while remote text is parsed element by element.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Common.Interfaces;
using Common.Tools;
using NLog;

namespace Common.Statistics.QualityStatistics
{
    public class QualityStatisticsConfigLoader : IStatisticsConfigLoader<QualityStatisticsConfig>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Per-user cache location; the Configs subfolder may not exist yet, which is why saving
        /// ensures the folder first.
        /// </summary>
        private readonly string _localConfigFilename =
            Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Path.Combine("DravotoVideoDownloader", "Configs", "qualityConfig.xml"));

        private IWebClient _client;

        private string _configUrl = "http://203.0.113.10/quality_statistics.config";

        private XmlSerializer<QualityStatisticsConfig> _serializer;

        public QualityStatisticsConfigLoader(IWebClient client, XmlSerializer<QualityStatisticsConfig> serializer)
        {
            _client = client;
            _serializer = serializer;
        }

        /// <summary>
        /// Example: a cached copy whose next-check time is an hour ahead is returned as is. Once
        /// that time passes, the remote copy replaces it and is saved. If the remote fetch or parse
        /// fails, the result is Default and nothing is saved, so the next call tries the remote
        /// source again.
        /// </summary>
        public QualityStatisticsConfig LoadConfig()
        {
            QualityStatisticsConfig config = LoadFromLocalStorage();
            if (NeedToGetRemoteConfig(config))
            {
                config = LoadFromRemoteSource();
                if (config.IsValid)
                {
                    SaveConfigToLocalStorage(config);
                }
            }

            // This also covers a cached copy that deserialized but is marked invalid and is not
            // yet due, which yields Default without a remote retry.
            if (!config.IsValid)
            {
                config = QualityStatisticsConfig.Default;
            }

            return config;
        }

        /// <summary>
        /// Failures are logged and swallowed, so a failed save only means later calls find no fresh
        /// cache and fetch remotely again.
        /// </summary>
        private void SaveConfigToLocalStorage(QualityStatisticsConfig config)
        {
            try
            {
                FilenameTools.EnsureFolder(_localConfigFilename);
                using (FileStream fileStream = File.Create(_localConfigFilename))
                {
                    _serializer.Serialize(fileStream, config);
                }
            }
            catch (Exception e)
            {
                Logger.ErrorException("Error ocurred while saving statistics config to local file: ", e);
            }
        }

        /// <summary>
        /// Starts from IsValid true and ANDs in each field's parse result, so any missing or
        /// malformed field marks the whole config invalid while the other fields keep what did
        /// parse.
        /// </summary>
        private QualityStatisticsConfig ParseConfig(string config)
        {
            var result = new QualityStatisticsConfig {IsValid = true};

            XDocument document;
            try
            {
                document = XDocument.Parse(config);
            }
            catch (Exception)
            {
                result.IsValid = false;
                return result;
            }

            string enabled = GetElementValue(document, "IsEnabled");
            result.IsValid &= bool.TryParse(enabled, out result.IsEnabled);

            string sendRatio = GetElementValue(document, "SendRatio");
            result.IsValid &= float.TryParse(sendRatio, out result.SendRatio);

            string secondsToNextCheck = GetElementValue(document, "SecondsToNextCheck");
            long seconds;
            result.IsValid &= long.TryParse(secondsToNextCheck, out seconds);
            // Turns the relative delay into an absolute time; for example, SecondsToNextCheck 3600
            // parsed at noon gives a next check at 13:00. A failed parse leaves seconds at 0, so
            // the time is simply now.
            result.TimeOfNextCheck = DateTime.Now.Add(TimeSpan.FromSeconds(seconds));

            return result;
        }

        /// <summary>
        /// Takes the first element with this name anywhere under the root, not only among direct
        /// children; a missing root or element yields an empty string, which each TryParse above
        /// rejects.
        /// </summary>
        private string GetElementValue(XDocument document, string elementName)
        {
            if (document.Root != null)
            {
                XElement element = document.Root.Descendants(elementName).FirstOrDefault();
                if (element != null)
                {
                    return element.Value;
                }
            }

            return string.Empty;
        }

        private static bool NeedToGetRemoteConfig(QualityStatisticsConfig localConfig)
        {
            // A refetch is needed when the cache did not load or its next-check time has passed.
            return localConfig == QualityStatisticsConfig.Empty || localConfig.TimeOfNextCheck < DateTime.Now;
        }

        /// <summary>
        /// Any failure, such as a missing file or unreadable content, becomes Empty, which forces a
        /// remote fetch.
        /// </summary>
        private QualityStatisticsConfig LoadFromLocalStorage()
        {
            try
            {
                using (
                    FileStream stream = File.OpenRead(_localConfigFilename))
                {
                    return _serializer.Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return QualityStatisticsConfig.Empty;
            }
        }

        private QualityStatisticsConfig LoadFromRemoteSource()
        {
            var uri = new Uri(_configUrl);
            string config;
            try
            {
                config = _client.GetString(uri);
            }
            catch (Exception)
            {
                // A failed request counts as no settings, so LoadConfig falls back to Default.
                return QualityStatisticsConfig.Empty;
            }
            return ParseConfig(config);
        }
    }
}
