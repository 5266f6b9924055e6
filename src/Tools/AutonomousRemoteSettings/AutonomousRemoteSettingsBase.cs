using System;
using System.IO;
using NLog;

namespace Common.Tools.AutonomousRemoteSettings
{
    /// <summary>
    /// Each read takes the remote settings and keeps a local copy of them; when the remote can't be
    /// read, the local copy of the last good download; without one, the default value.
    /// </summary>
    public abstract class AutonomousRemoteSettingsBase : IAutonomousRemoteSettings
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly string _localCopyFilePath;
        private readonly string _defaultValue;

        protected AutonomousRemoteSettingsBase(string localCopyFilePath, string defaultValue)
        {
            _localCopyFilePath = localCopyFilePath;
            _defaultValue = defaultValue;
        }

        public string Settings
        {
            get
            {
                string settings;
                if (TryLoadFromRemote(out settings))
                {
                    SaveLocalCopy(settings);
                    return settings;
                }

                return File.Exists(_localCopyFilePath) ? File.ReadAllText(_localCopyFilePath) : _defaultValue;
            }
        }

        protected abstract bool TryLoadFromRemote(out string settings);

        private void SaveLocalCopy(string settings)
        {
            try
            {
                FilenameTools.EnsureFolder(_localCopyFilePath);
                File.WriteAllText(_localCopyFilePath, settings);
            }
            catch (Exception e)
            {
                // The downloaded settings are still returned; only the local copy is missed.
                Logger.Error(e, "Error ocurred while saving the local copy of remote settings");
            }
        }
    }
}
