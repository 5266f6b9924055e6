/*
 * Contract for fetching settings text, with a separate default source for fallback.
 */
namespace Common.Services.SettingsRetrievers {
    public interface ISettingsRetriever {
        string GetSettings();
        string LoadDefaultSettings();
    }
}
