/*
 * Reads and writes typed values under one registry subkey. It also has static helpers that find
 * user shell folders and public sample folders with fallbacks, and that look for an installed
 * application in the uninstall lists. An instance shares _registryKey and _state across its calls.
 * After OpenSession or OpenReadonlySession, gets and sets go to that open key until Close or
 * Dispose. In the Null state, each call opens the subkey for that one call and closes it again.
 * Getters cast the stored object straight to the requested type, so a value stored as a different
 * registry kind makes most of them throw.
 */
namespace Common
{
    using System;
    using System.IO;
    using System.Linq;
    using Microsoft.Win32;

    public class Regedit : IRegedit
    {
        /// <summary>
        /// Subkey path, relative to _baseRegistryKey.
        /// </summary>
        readonly string _regPath;
        /// <summary>
        /// Hive root: CurrentUser or LocalMachine, chosen once in the constructor.
        /// </summary>
        readonly RegistryKey _baseRegistryKey;
        /// <summary>
        /// Key opened by Open or by a single get or set. It may still hold a closed key while
        /// _state is Null.
        /// </summary>
        RegistryKey _registryKey;
        /// <summary>
        /// Says whether _registryKey is usable and writable. Every get and set branches on it.
        /// </summary>
        State _state;

        /// <summary>
        /// Each SpecialFolder_ method passes one value name from Explorer's shell-folder keys. The
        /// caller's default comes back when the lookup fails or the stored path is not an existing
        /// directory.
        /// </summary>
        public static string SpecialFolder_MyVideos(string defaultVideoPath)
        {
            return SetUniversalSpecialFolder(defaultVideoPath, "My Video");
        }

        public static string SpecialFolder_MyDocuments(string defaultDocumentPath)
        {
            return SetUniversalSpecialFolder(defaultDocumentPath, "Personal");
        }

        public static string SpecialFolder_MyMusic(string defaultAudioPath)
        {
            return SetUniversalSpecialFolder(defaultAudioPath, "My Music");
        }

        public static string SpecialFolder_MyFavorites(string defaultMyFavoritesPath)
        {
            return SetUniversalSpecialFolder(defaultMyFavoritesPath, "Favorites");
        }

        public static string SpecialFolder_MyPictures(string defaultMyPicturesPath)
        {
            return SetUniversalSpecialFolder(defaultMyPicturesPath, "My Pictures");
        }

        public static string SpecialFolder_Desktop(string defaultDesktopPath)
        {
            return SetUniversalSpecialFolder(defaultDesktopPath, "Desktop");
        }

        public static string SpecialFolder_Downloads(string defaultDownloadsPath)
        {
            // The value name here is a GUID string rather than a plain folder name.
            return SetUniversalSpecialFolder(defaultDownloadsPath, "{374DE290-123F-4565-9164-39C4925E467B}");
        }

        public static string SpecialFolder_LocalAppData(string defaultLocalAppDataPath)
        {
            return SetUniversalSpecialFolder(defaultLocalAppDataPath, "Local AppData");
        }

        /// <summary>
        /// Tries "User Shell Folders" first, then "Shell Folders" only if that throws, then the
        /// default. A value that is present but points to a missing directory gives defaultPath
        /// without trying the second key.
        /// </summary>
        private static string SetUniversalSpecialFolder(string defaultPath, string key)
        {
            try
            {
                return SetUserSpecialFolder(defaultPath, key);
            }
            catch (Exception)
            {
                try
                {
                    return SetDefaultSpecialFolder(defaultPath, key);
                }
                catch (Exception)
                {
                    return defaultPath;
                }
            }
        }

        private static string SetUserSpecialFolder(string defaultPath, string key)
        {
            return SetSpecialFolder(defaultPath, key, "User Shell Folders");
        }

        private static string SetDefaultSpecialFolder(string defaultPath, string key)
        {
            return SetSpecialFolder(defaultPath, key, "Shell Folders");
        }

        /// <summary>
        /// CreateSubKey opens the key with write access and creates it if it is absent. The "as
        /// string" yields null for a non-string value, and Directory.Exists(null) is false, so that
        /// case also falls back to defaultPath.
        /// </summary>
        private static string SetSpecialFolder(string defaultPath, string key, string subKey)
        {
            RegistryKey regKey = Registry.CurrentUser;
            regKey = regKey.CreateSubKey(String.Format(@"Software\Microsoft\Windows\CurrentVersion\Explorer\{0}", subKey));
            var path = regKey.GetValue(key, defaultPath) as string;

            // The key is only needed to read the one value, so it is closed before the directory
            // check.
            regKey.Close();

            if (!Directory.Exists(path)) { path = defaultPath; }
            return path;
        }

        /// <summary>
        /// The Sample properties give public shared folders rather than per-user ones, picked by
        /// Windows major version in GetSpecialFolder.
        /// </summary>
        public static string SpecialFolder_SampleMusic
        {
            get { return GetSpecialFolder("My Music", "Music"); }
        }
        public static string SpecialFolder_SampleVideo
        {
            get { return GetSpecialFolder("My Video", "Videos"); }
        }
        public static string SpecialFolder_SamplePictures
        {
            get { return GetSpecialFolder("My Pictures", "Pictures"); }
        }
        public static string SpecialFolder_SampleDocuments
        {
            get { return GetSpecialFolder("Documents"); }
        }
        public static string SpecialFolder_SampleDownload
        {
            get { return GetSpecialFolder("Downloads"); }
        }
        public static string SpecialFolder_SampleFavorites
        {
            get { return GetSpecialFolder("Favorites"); }
        }
        public static string SpecialFolder_SampleDesctop
        {
            get { return GetSpecialFolder("Desktop"); }
        }

        /// <summary>
        /// Used when the folder has the same name on both OS layouts.
        /// </summary>
        private static string GetSpecialFolder(string commonFolder)
        {
            return GetSpecialFolder(commonFolder, commonFolder);
        }

        /// <summary>
        /// Major version 5 uses the "All Users" documents tree and version 6 uses "Users\Public".
        /// Any other major version, such as 10, keeps "C:\". When the folder is missing, the path
        /// steps up to its parent: at most twice for 5 and once for 6. Any exception, or a result
        /// that still does not exist, gives "C:\".
        /// </summary>
        private static string GetSpecialFolder(string xpFolder, string vistaFolder)
        {
            try
            {
                var os = Environment.OSVersion;
                var result = @"C:\";
                switch (os.Version.Major)
                {
                    case 5:
                        result = @"C:\Documents and Settings\All Users\Documents\" + xpFolder;
                        // Example: "...\All Users\Documents\My Music" becomes "...\All
                        // Users\Documents", then "...\All Users" if that is missing too.
                        if (!Directory.Exists(result)) { result = System.IO.Path.GetDirectoryName(result); }
                        if (!Directory.Exists(result)) { result = System.IO.Path.GetDirectoryName(result); }
                        break;
                    case 6:
                        result = @"C:\Users\Public\" + vistaFolder;
                        if (!Directory.Exists(result)) { result = System.IO.Path.GetDirectoryName(result); }
                        break;
                }
                if (Directory.Exists(result)) { return result; }
                return @"C:\";
            }
            catch (Exception)
            {
                return @"C:\";
            }
        }

        /// <summary>
        /// For CurrentUser, CreateSubKey makes sure the subkey exists and its handle is then
        /// closed. Any other hive maps to LocalMachine and creates nothing, so there the subkey
        /// must already exist or Open leaves the state Null.
        /// </summary>
        public Regedit(string regPath, RegistryHive registryHive = RegistryHive.CurrentUser)
        {
            _regPath = regPath;
            if (registryHive == RegistryHive.CurrentUser)
            {
                _baseRegistryKey = Registry.CurrentUser;
                _registryKey = Registry.CurrentUser.CreateSubKey(_regPath);
            }
            else
            {
                _baseRegistryKey = Registry.LocalMachine;
            }
            // _registryKey is non-null here only in the CurrentUser case.
            if (_registryKey != null) { _registryKey.Close(); }
            _state = State.Null;
        }

        /// <summary>
        /// Hive.HKLM maps to LocalMachine and every other Hive value to CurrentUser.
        /// </summary>
        public Regedit(Hive hive, string regPath)
            : this(regPath, hive == Hive.HKLM ? RegistryHive.LocalMachine : RegistryHive.CurrentUser)
        {
        }

        /// <summary>
        /// Returns this so a caller can write using (x.OpenSession()) and have Dispose close the
        /// key.
        /// </summary>
        public IRegedit OpenSession()
        {
            Open(true);
            return this;
        }

        public IRegedit OpenReadonlySession()
        {
            Open(false);
            return this;
        }

        public void Dispose()
        {
            Close();
        }

        public void Open(bool writable)
        {
            // The earlier handle is closed first; otherwise a second Open would leave it open with
            // nothing referring to it.
            if (_registryKey != null) { _registryKey.Close(); _registryKey = null; }
            _registryKey = _baseRegistryKey.OpenSubKey(_regPath, writable);
            // An absent subkey leaves the state Null, so reads return their defaults.
            _state = _registryKey == null ? State.Null : writable ? State.Editing : State.Reading;
        }

        public void Close()
        {
            if (_registryKey != null)
            {
                _registryKey.Close();
                _registryKey = null;
            }
            _state = State.Null;
        }

        /// <summary>
        /// A null or empty name is ignored. The value is stored as a DWORD, which GetValue(string,
        /// int) reads back.
        /// </summary>
        public void SetValue(string name, int value)
        {
            if (String.IsNullOrEmpty(name)) { return; }
            // In Editing the write goes to the key that is kept open, with no reopen cost.
            if (_state == State.Editing) { _registryKey.SetValue(name, value, RegistryValueKind.DWord); return; }

            // Not in Editing, so a writable key is opened for this one write and closed. In
            // Reading the read-only key is closed first and reopened after, so later reads can
            // still use _registryKey.
            if (_state == State.Reading) { _registryKey.Close(); }
            _registryKey = _baseRegistryKey.OpenSubKey(_regPath, true);
            if (_registryKey != null)
            {
                _registryKey.SetValue(name, value, RegistryValueKind.DWord);
                _registryKey.Close();
                // Only Reading reopens a read-only key, so later reads in the session still work.
                // In Null the field keeps the closed key and the state stays Null.
                if (_state == State.Reading) { _registryKey = _baseRegistryKey.OpenSubKey(_regPath); }
            }
        }

        /// <summary>
        /// Stored as a QWORD. GetValue(string, long) casts the boxed object to long, so reading a
        /// DWORD this way throws InvalidCastException; a boxed int cannot be unboxed as long.
        /// </summary>
        public void SetValue(string name, long value)
        {
            if (String.IsNullOrEmpty(name)) { return; }
            if (_state == State.Editing) { _registryKey.SetValue(name, value, RegistryValueKind.QWord); return; }

            if (_state == State.Reading) { _registryKey.Close(); }
            _registryKey = _baseRegistryKey.OpenSubKey(_regPath, true);
            if (_registryKey != null)
            {
                _registryKey.SetValue(name, value, RegistryValueKind.QWord);
                _registryKey.Close();
                if (_state == State.Reading) { _registryKey = _baseRegistryKey.OpenSubKey(_regPath); }
            }
        }

        public void SetValue(string name, string value)
        {
            // Only a null name or a null value is ignored here.
            if (value == null || name == null) { return; }
            if (_state == State.Editing) { _registryKey.SetValue(name, value, RegistryValueKind.String); return; }

            if (_state == State.Reading) { _registryKey.Close(); }
            _registryKey = _baseRegistryKey.OpenSubKey(_regPath, true);
            if (_registryKey != null)
            {
                _registryKey.SetValue(name, value, RegistryValueKind.String);
                _registryKey.Close();
                if (_state == State.Reading) { _registryKey = _baseRegistryKey.OpenSubKey(_regPath); }
            }
        }

        /// <summary>
        /// No name check. Write errors are swallowed.
        /// </summary>
        public void SetValue(string name, byte[] value)
        {
            // No name check. The catch blocks make any write error return quietly in both states.
            if (_state == State.Editing)
            {
                try
                {
                    _registryKey.SetValue(name, value, RegistryValueKind.Binary);
                }
                catch (Exception)
                {
                    return;
                }
            }
            else
            {
                if (_state == State.Reading) { _registryKey.Close(); }
                _registryKey = _baseRegistryKey.OpenSubKey(_regPath, true);
                if (_registryKey != null)
                {
                    try
                    {
                        _registryKey.SetValue(name, value, RegistryValueKind.Binary);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Closes the temporary writable key even when the write throws, before the
                        // Reading key is reopened.
                        _registryKey.Close();
                    }

                    if (_state == State.Reading) { _registryKey = _baseRegistryKey.OpenSubKey(_regPath); }
                }
            }
        }

        /// <summary>
        /// Stored as DWORD 1 or 0, the same form GetValue(string, bool) expects.
        /// </summary>
        public void SetValue(string name, bool value)
        {
            if (name == null) { return; }
            if (_state == State.Editing) { _registryKey.SetValue(name, value ? 1 : 0, RegistryValueKind.DWord); return; }

            if (_state == State.Reading) { _registryKey.Close(); }
            _registryKey = _baseRegistryKey.OpenSubKey(_regPath, true);
            if (_registryKey != null)
            {
                _registryKey.SetValue(name, value ? 1 : 0, RegistryValueKind.DWord);
                _registryKey.Close();
                if (_state == State.Reading) { _registryKey = _baseRegistryKey.OpenSubKey(_regPath); }
            }
        }

        /// <summary>
        /// Value is saved as string
        /// </summary>
        public void SetValue(string name, double value)
        {
            // ToString uses the current culture. For example, 1.5 is written as "1,5" under a
            // comma-decimal culture, and GetValue parses it back with whatever culture is current
            // then. No name check.
            if (_state == State.Editing)
            {
                _registryKey.SetValue(name, value.ToString(), RegistryValueKind.String); return;
            }

            if (_state == State.Reading) { _registryKey.Close(); }
            _registryKey = _baseRegistryKey.OpenSubKey(_regPath, true);
            if (_registryKey != null)
            {
                _registryKey.SetValue(name, value.ToString(), RegistryValueKind.String);
                _registryKey.Close();
                if (_state == State.Reading) { _registryKey = _baseRegistryKey.OpenSubKey(_regPath); }
            }
        }

        /// <summary>
        /// In Reading or Editing this reads from the open key. In Null it opens the key read-only
        /// for this one read. A missing value gives defaultValue, and a missing subkey returns
        /// defaultValue. A value of another kind, such as a string, makes the int cast throw.
        /// </summary>
        public int GetValue(string name, int defaultValue)
        {
            if (name == null) { return defaultValue; }

            if (_state != State.Null) { return (int)_registryKey.GetValue(name, defaultValue); }

            _registryKey = _baseRegistryKey.OpenSubKey(_regPath);
            if (_registryKey != null)
            {
                var res = (int)_registryKey.GetValue(name, defaultValue);
                _registryKey.Close();
                return res;
            }
            return defaultValue;
        }

        /// <summary>
        /// Same path as the int overload, but only a QWORD value casts cleanly to long.
        /// </summary>
        public long GetValue(string name, long defaultValue)
        {
            if (name == null) { return defaultValue; }

            if (_state != State.Null) { return (long)_registryKey.GetValue(name, defaultValue); }

            _registryKey = _baseRegistryKey.OpenSubKey(_regPath);
            if (_registryKey != null)
            {
                var res = (long)_registryKey.GetValue(name, defaultValue);
                _registryKey.Close();
                return res;
            }
            return defaultValue;
        }

        public string GetValue(string name, string defaultValue)
        {
            if (name == null) { return defaultValue; }

            if (_state != State.Null) { return (string)_registryKey.GetValue(name, defaultValue); }

            _registryKey = _baseRegistryKey.OpenSubKey(_regPath);
            if (_registryKey != null)
            {
                var res = (string)_registryKey.GetValue(name, defaultValue);
                _registryKey.Close();
                return res;
            }
            return defaultValue;
        }

        public byte[] GetValue(string name, byte[] defaultValue)
        {
            // This open-session branch has no catch, so a non-binary value throws
            // InvalidCastException. The Null branch below returns defaultValue in that case
            // instead.
            if (_state != State.Null) { return (byte[])_registryKey.GetValue(name, defaultValue); }

            _registryKey = _baseRegistryKey.OpenSubKey(_regPath);
            if (_registryKey != null)
            {
                try
                {
                    return (byte[])_registryKey.GetValue(name, defaultValue);
                }
                catch (Exception)
                {
                    return defaultValue;
                }
                finally
                {
                    // Runs after the return value is computed, so the key is closed on both the
                    // value and the default path.
                    _registryKey.Close();
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Value is read from string
        /// </summary>
        public double GetValue(string name, double defaultValue)
        {
            // Reads the string written by SetValue(string, double).
            if (_state != State.Null)
            {
                var sval = (string)_registryKey.GetValue(name, defaultValue.ToString()); 

                double res; 
                // A missing value falls back to defaultValue.ToString(), which parses back in the
                // same culture.
                return double.TryParse(sval, out res) ? res : defaultValue;

            }

            _registryKey = _baseRegistryKey.OpenSubKey(_regPath);
            if (_registryKey != null)
            {
                // Here "as string" turns a value of another kind into null, TryParse fails, and
                // defaultValue is returned. The open branch above casts with (string) and throws
                // instead.
                var sval = _registryKey.GetValue(name, defaultValue.ToString()) as string;
                _registryKey.Close();
                
                double res;
                return double.TryParse(sval, out res) ? res : defaultValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Checks for a value name, not a subkey, in the key held open by Open. A blank name gives
        /// false. Calling it in the Null state throws InvalidOperationException.
        /// </summary>
        public bool KeyExists(string name)
        {
            if (String.IsNullOrWhiteSpace(name)) { return false; }
            if (_state == State.Null) { throw new InvalidOperationException(); }
            return  _registryKey.GetValue(name) != null;
        }

        public bool GetValue(string name, bool defaultValue)
        {
            if (name == null) { return defaultValue; }

            // The missing-value default is passed as 1 or 0 so the int cast works. Any non-zero
            // DWORD reads as true; for example, a stored 5 gives true.
            if (_state != State.Null) { return (int)_registryKey.GetValue(name, defaultValue ? 1 : 0) != 0; }

            _registryKey = _baseRegistryKey.OpenSubKey(_regPath);
            if (_registryKey != null)
            {
                var res = (int)_registryKey.GetValue(name, defaultValue ? 1 : 0) != 0;
                _registryKey.Close();
                return res;
            }
            return defaultValue;
        }

        /// <summary>
        /// Always opens its own writable key, whatever the state, and leaves the key of Open as it
        /// is. RegistryKey.DeleteValue throws if the value does not exist.
        /// </summary>
        public void DeleteValue(string name)
        {
            if (name == null) { return; }

            // Disposing the key closes it even when DeleteValue throws.
            using (var registryKey = _baseRegistryKey.OpenSubKey(_regPath, true))
            {
                if (registryKey != null)
                {
                    registryKey.DeleteValue(name);
                }
            }
        }

        /// <summary>
        /// Searches the native uninstall list under LocalMachine, then the Wow6432Node list. A
        /// match is a case-sensitive substring of DisplayName, so "Foo" matches "Foo Viewer 2" but
        /// not "foo".
        /// </summary>
        public static bool IsApplicationInstalled(string appName)
        {
            if (SearchForAppInRegistryPath(appName, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
            {
                return true;
            }

            if (SearchForAppInRegistryPath(appName, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall"))
            {
                return true;
            }

            return false;
        }

        private static bool SearchForAppInRegistryPath(string appName, string registryKey)
        {
            var key = Registry.LocalMachine.OpenSubKey(registryKey);

            if (key != null)
            {
                string[] subkeyNames = key.GetSubKeyNames();

                // Opens each uninstall subkey and reads its DisplayName. Entries without a string
                // DisplayName become null and never match, and Any stops at the first match.
                if ((from keyName in subkeyNames select key.OpenSubKey(keyName) into subkey select subkey.GetValue("DisplayName") as string).Any(displayName => displayName != null && displayName.Contains(appName)))
                    return true;

                key.Close();
            }
            return false; // Nothing found
        }

        /// <summary>
        /// Null means no session key is held, so each call opens its own. Editing comes from
        /// OpenSession and Reading from OpenReadonlySession.
        /// </summary>
        enum State
        {
            Null,
            Editing,
            Reading
        }
    }
}
