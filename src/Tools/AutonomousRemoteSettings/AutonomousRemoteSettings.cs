/*
 * Fetches a settings string from a fixed URL over HTTP, handing the local copy path and default
 * value to the base class, and reports any fetch failure through a false result instead of an
 * exception.
 */
using System;
using Common.Tools.Web;
using Toggling;

namespace Common.Tools.AutonomousRemoteSettings
{
    public class AutonomousRemoteSettings : AutonomousRemoteSettingsBase
    {
        private readonly string _url;

        public AutonomousRemoteSettings(string url, string localCopyFilePath, string defaultValue) :
            base(localCopyFilePath, defaultValue)
        {
            _url = url;
        }


        protected override bool TryLoadFromRemote(out string settings)
        {
            System.Net.Http.HttpClient client;
            try
            {
                client = new System.Net.Http.HttpClient();
                // When this feature is on, the plain client is replaced by one whose requests pass
                // through ProgramIdentificatorHandler.
                if (IncompleteFeatures.IsEnabled<ProductAndVersionInWebRequestsFeature>())
                {
                    client = new System.Net.Http.HttpClient(new ProgramIdentificatorHandler());
                }
                // Result blocks until the whole body arrives, and any failure it raises lands in
                // the catch below.
                settings = client.GetStringAsync(_url).Result;
                return true;
            }
            catch(Exception)
            {
                settings = String.Empty;
                return false;
            }
        }
    }
}
