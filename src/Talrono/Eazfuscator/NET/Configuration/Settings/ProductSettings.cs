using System.Configuration;

namespace Talrono.Eazfuscator.NET.Configuration.Settings
{
    /// <summary>
    /// The product's user settings.
    /// </summary>
    sealed class ProductSettings : ApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get => (bool)this[nameof(UpgradeRequired)];
            set => this[nameof(UpgradeRequired)] = value;
        }

        /// <summary>
        /// Carries the user's settings of the previous version over to this one, once.
        /// </summary>
        public static void Migrate()
        {
            var settings = new ProductSettings();
            if (settings.UpgradeRequired)
            {
                settings.Upgrade();
                settings.UpgradeRequired = false;
                settings.Save();
            }
        }
    }
}
