/*
 * Settings retriever whose fallback, used when the remote fetch fails, is a fixed JSON object with
 * Enabled set to false.
 */
namespace Common.Services.SettingsRetrievers {
    public class FeedbackSettingsRetriever : SettingsRetriever {
        private const string DefaultJson = "{\"Enabled\":false}";

        public FeedbackSettingsRetriever(string url)
            : base(url) {
        }

        public override string LoadDefaultSettings() {
            return DefaultJson;
        }
    }
}
