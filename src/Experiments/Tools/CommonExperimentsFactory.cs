/*
 * Creates a RegistryBasedVariantStorage over the supplied IRegedit and keeps it in a protected
 * field for subclasses.
 */
using System.Windows.Threading;

namespace Common.Experiments.Tools
{
    public class CommonExperimentsFactory
    {
        protected IExperimentVariantStorage Storage;

        public CommonExperimentsFactory(IRegedit regeditCurrentUser)
        {
            Storage = new RegistryBasedVariantStorage(regeditCurrentUser);
        }
    }
}
