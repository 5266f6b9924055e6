using System.Globalization;

namespace Common
{
    /// <summary>
    /// The program's settings, read from and written to the registry (HKCU, under the product's
    /// path) at each access.
    /// </summary>
    public class ApplicationSettings
    {
        private readonly IRegedit _regedit = new Regedit(Hive.HKCU, @"SOFTWARE\Dravoto\DravotoVideoConverter");

        public static ApplicationSettings Instance { get; } = new ApplicationSettings();

        public string ChangelogURL
        {
            get { return _regedit.GetValue("ChangelogURL", string.Empty); }
            set { _regedit.SetValue("ChangelogURL", value); }
        }

        /// <summary>
        /// The day of the last successful update check, as yyyy-MM-dd; empty before the first.
        /// </summary>
        public string LastCheckUpdate
        {
            get { return _regedit.GetValue("LastCheckUpdate", string.Empty); }
            set { _regedit.SetValue("LastCheckUpdate", value); }
        }

        public int UpdateAlreadyShownTimes
        {
            get { return _regedit.GetValue("UpdateAlreadyShownTimes", 0); }
            set { _regedit.SetValue("UpdateAlreadyShownTimes", value); }
        }

        /// <summary>
        /// The program's culture name; the machine's UI culture until one is set.
        /// </summary>
        public string Culture
        {
            get { return _regedit.GetValue("Culture", CultureInfo.CurrentUICulture.Name); }
            set { _regedit.SetValue("Culture", value); }
        }
    }
}
