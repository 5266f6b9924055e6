/*
 * Defines an installable pack, with its site address, install call and completion or failure
 * events, and a factory that creates packs.
 */
using System;

namespace Common.Tools
{
    public interface IPack
    {
        Uri PackSiteUri { get; }
        void Install(Func<string, string> differentOriginEventActionStringBuilder,
            object owner = null);

        event EventHandler InstallComplete;
        event Action InstallFailed;
    }

    public interface IPackFactory
    {
        IPack CreatePack();
    }
}
