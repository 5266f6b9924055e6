/*
 * Fetches settings text from the URL given at construction, blocking until the HTTP response
 * arrives, and falls back to the subclass's default settings when the request throws.
 */
using System;
using System.Net.Http;
using Common.Tools.Web;

namespace Common.Services.SettingsRetrievers {
    public abstract class SettingsRetriever : ISettingsRetriever {
        private readonly string _url;

        protected SettingsRetriever(string url) {
            _url = url;
        }

        public virtual string GetSettings() {
            try {
                var handler = new ProgramIdentificatorHandler();

                var client = new HttpClient(handler) {
                    Timeout = TimeSpan.FromMilliseconds(15000),
                };
                return client.GetStringAsync(_url)
                    .Result;
            }
            catch (Exception) {
                // Any failure, including the 15-second timeout or a non-success status, returns
                // the defaults instead of throwing.
                return LoadDefaultSettings();
            }
        }

        public abstract string LoadDefaultSettings();
    }
}
