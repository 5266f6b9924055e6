/*
 * Posts quality-selection statistics to a remote endpoint, gated by settings from an injected
 * loader. Send refreshes the settings when they are invalid or due, then, if sending is enabled,
 * posts the payload with a probability set by SendRatio. The settings live in a static field, so
 * all sender instances share and refresh one copy.
 */
using System;
using Common.Interfaces;
using NLog;

namespace Common.Statistics.QualityStatistics
{
    public class QualityStatisticsSender : IStatisticsSender
    {
        private static QualityStatisticsConfig _config;
        private static Logger Logger = LogManager.GetCurrentClassLogger();
        private string _baseUrl = "http://203.0.113.10/";
        private IStatisticsConfigLoader<QualityStatisticsConfig> _configLoader;
        private string _sendMethodName = "quality_selection.php";
        private IWebClient _webClient;

        public QualityStatisticsSender(IStatisticsConfigLoader<QualityStatisticsConfig> configLoader, IWebClient webClient)
        {
            _configLoader = configLoader;
            _webClient = webClient;
        }

        public void Send(byte[] byteData)
        {
            _config = UpdateConfig();

            if (_config.IsEnabled)
            {
                bool passCheck = CheckRatio();

                if (passCheck)
                {
                    var url = new Uri(_baseUrl + _sendMethodName);

                    try
                    {
                        // The response is closed at once and not read; a failure is logged and the
                        // payload is dropped without a retry.
                        _webClient.Post(url, byteData).Close();
                    }
                    catch (Exception e)
                    {
                        Logger.ErrorException("QualityStatistic send failed: ", e);
                    }
                }
            }
        }

        /// <summary>
        /// Draws an integer from 1 to 100 inclusive. With SendRatio 25, draws 1 through 25 pass, so
        /// about a quarter of calls send; 0 never sends and 100 always does.
        /// </summary>
        private bool CheckRatio()
        {
            var random = new Random((int) DateTime.Now.Ticks);
            int check = random.Next(1, 101);
            return check <= _config.SendRatio;
        }

        private QualityStatisticsConfig UpdateConfig()
        {
            if (!_config.IsValid || _config.TimeOfNextCheck < DateTime.Now)
            {
                _config = _configLoader.LoadConfig();
            }
            return _config;
        }
    }
}
