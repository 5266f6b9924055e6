/*
 * Settings retriever whose fallback is the text of an embedded default settings resource, read
 * through the injected resource retriever.
 */
namespace Common.Services.SettingsRetrievers {
    public class WebSettingsRetriever : SettingsRetriever {
        private const string DefaultSettingsPath = "Common.Resources.default_settings.json";
        private readonly IResourceRetriever _resourceRetriever;

        public WebSettingsRetriever(IResourceRetriever resourceRetriever, string url) : base(url) {
            _resourceRetriever = resourceRetriever;
        }

        public override string LoadDefaultSettings() {
            // This runs inside GetSettings' catch block, so an exception here is not caught and
            // reaches the caller.
            return _resourceRetriever.GetTextResourceContent(DefaultSettingsPath);
        }
    }
}
