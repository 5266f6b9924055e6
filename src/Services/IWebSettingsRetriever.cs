/*
 * Contract for fetching settings as a string, with a separate call that loads default settings.
 */
namespace Common.Services {
    public interface IWebSettingsRetriever {
        string GetSettings();
        string LoadDefaultSettings();
    }
}
