using System.IO;

namespace Common.Services {
    /// <summary>
    /// Reads the text of a resource embedded in this assembly, by its full manifest name.
    /// </summary>
    public class EmbeddedResourceRetriever : IResourceRetriever {
        public string GetTextResourceContent(string defaultSettingsPath) {
            using (var stream = typeof(EmbeddedResourceRetriever).Assembly.GetManifestResourceStream(defaultSettingsPath))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
