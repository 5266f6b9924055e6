// Stand-in for the toggles library (Toggling): a feature is off unless the one setting, the
// INCOMPLETE_FEATURES environment variable, names its type (names separated by commas).
using System;
using System.Linq;

namespace Toggling
{
    public static class IncompleteFeatures
    {
        public static bool IsEnabled<T>()
        {
            var names = Environment.GetEnvironmentVariable("INCOMPLETE_FEATURES") ?? string.Empty;
            return names.Split(',').Select(name => name.Trim()).Contains(typeof(T).Name);
        }
    }
}

namespace Toggling.Experiments
{
    public interface IExperiment<out T>
    {
    }
}
