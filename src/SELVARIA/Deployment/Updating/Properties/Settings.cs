/*
 * Holds the update checker's per-user settings on top of ApplicationSettingsBase. The constructor
 * renames two properties, and their accessors then read and write through the indexer under those
 * new names.
 */
using System;
using System.Configuration;

namespace SELVARIA.Deployment.Updating.Properties
{
    /// <summary>
    /// The update checker's user settings. LastUpdateCheckTime and RemindTimeout are stored under
    /// the hidden names that UpdateEngineBase also reads through the indexer.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public Settings()
        {
            // This must run before any accessor is used, because LastUpdateCheckTime and
            // RemindTimeout index by the renamed keys and would not be found under their declared
            // names.
            Properties.Rename(nameof(LastUpdateCheckTime), StringTable.GetString(-955694818));
            Properties.Rename(nameof(RemindTimeout), StringTable.GetString(-955694750));
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool CallUpgrade
        {
            get => (bool)this[nameof(CallUpgrade)];
            set => this[nameof(CallUpgrade)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UpdateAvailable
        {
            get => (bool)this[nameof(UpdateAvailable)];
            set => this[nameof(UpdateAvailable)] = value;
        }

        [UserScopedSetting]
        public DateTime LastUpdateCheckTime
        {
            // This is the same key as the rename in the constructor, so the two must stay equal.
            get => (DateTime)this[StringTable.GetString(-955694818)];
            set => this[StringTable.GetString(-955694818)] = value;
        }

        [UserScopedSetting]
        public TimeSpan RemindTimeout
        {
            get => (TimeSpan)this[StringTable.GetString(-955694750)];
            set => this[StringTable.GetString(-955694750)] = value;
        }
    }
}
