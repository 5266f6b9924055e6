/*
 * Fetches the settings text over HTTP from a fixed URL and hands the local-copy path and default
 * value to the base class. Network-level failures and timeouts are reported as false rather than
 * thrown.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using Common.Tools.Web;

namespace Common.Tools.AutonomousRemoteSettings
{  
    // remote settings
    [Obsolete]
    public class PackPricesAutonomousRemoteSettings_Old : AutonomousRemoteSettingsBase
    {
        readonly string _url;   // doesn't change, so can be get and cached as readonly long before (at non-first-app-use time)

		public PackPricesAutonomousRemoteSettings_Old(string url, string localCopyFilePath, string defaultValue)
			: base(localCopyFilePath, defaultValue)
        {
            _url = url;
        }

        /// <exception cref="Exception">if any</exception>
        protected override bool TryLoadFromRemote(out string settings)
        {
            try
            {
                var httpClient = new HttpClient(new ProgramIdentificatorHandler());
                // .Result blocks and wraps faults in an AggregateException, so the filter below
                // inspects InnerException.
                settings = httpClient.GetStringAsync(_url).Result;
                return true;
            }
            catch (Exception ex) when (ex.InnerException is HttpRequestException || ex.InnerException is TaskCanceledException)
            {
                settings = string.Empty;
                return false;
            }
        }

    }   // Cls
}   // NS
