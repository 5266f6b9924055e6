// Stand-in for the updater library (FmUpdater): the update server is not here, so the update
// information holds what its caller sets.
namespace FmUpdater
{
    public enum UpdateStatus
    {
        UpToDate,
        NeedUpdate
    }

    public static class AppUpdater
    {
        /// <summary>
        /// What the last update check found.
        /// </summary>
        public static UpdateInformation UpdateInformation { get; } = new UpdateInformation();
    }

    public class UpdateInformation
    {
        public string ChangelogURL { get; set; }
        public string DownloadURL { get; set; }
    }
}
