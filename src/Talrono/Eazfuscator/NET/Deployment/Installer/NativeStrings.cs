namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// Names that the installer passes to the system.
    /// </summary>
    static class NativeStrings
    {
        /// <summary>
        /// The area named by the settings-change broadcast.
        /// </summary>
        public const string VisualStudioEnvironment = "Environment";

        /// <summary>
        /// The key, under a root key, that holds the factory settings.
        /// </summary>
        public const string FactorySettingsPath = @"Software\" + DeploymentConfiguration.CompanyDirectoryName + @"\FactorySettings";

        public const string SettingsValueName = "Settings";
    }
}
