using System.Globalization;

namespace Common
{
    /// <summary>
    /// The program's settings, read from and written to the registry (HKCU, under the product's
    /// path) at each access. Each access has a Regedit of its own, as the update check reads and
    /// writes them on a worker thread.
    /// </summary>
    public class ApplicationSettings
    {
        private static IRegedit Store => new Regedit(Hive.HKCU, @"SOFTWARE\Dravoto\DravotoVideoConverter");

        public static ApplicationSettings Instance { get; } = new ApplicationSettings();

        public string ChangelogURL
        {
            get { return Store.GetValue("ChangelogURL", string.Empty); }
            set { Store.SetValue("ChangelogURL", value); }
        }

        /// <summary>
        /// The day of the last successful update check, as yyyy-MM-dd; empty before the first.
        /// </summary>
        public string LastCheckUpdate
        {
            get { return Store.GetValue("LastCheckUpdate", string.Empty); }
            set { Store.SetValue("LastCheckUpdate", value); }
        }

        public int UpdateAlreadyShownTimes
        {
            get { return Store.GetValue("UpdateAlreadyShownTimes", 0); }
            set { Store.SetValue("UpdateAlreadyShownTimes", value); }
        }

        /// <summary>
        /// The program's culture name; the machine's UI culture until one is set.
        /// </summary>
        public string Culture
        {
            get { return Store.GetValue("Culture", CultureInfo.CurrentUICulture.Name); }
            set { Store.SetValue("Culture", value); }
        }
    }
}
