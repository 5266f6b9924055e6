/*
 * Contract for reading the content of a text resource from a given path.
 */
namespace Common.Services {
    public interface IResourceRetriever {
        string GetTextResourceContent(string defaultSettingsPath);
    }
}
