namespace Talrono.Eazfuscator.NET.Deployment
{
    /// <summary>
    /// The names and command-line forms that the installer shares with the files it deploys.
    /// </summary>
    public static class DeploymentConfiguration
    {
        public const string AddInInstallerFileName = "AddInInstaller.exe";
        public const string ElevatedAddInInstallerFileName = "AddInInstaller.Elevated.exe";
        public const string AddInInstallerUnregistrationLogFileName = "AddInInstaller.Unregistration.log";
        public const string ProtectedConfigurationToolFileName = "ConfigurationTool.exe";
        public const string LegacyInstallationToolFileName = "InstallationTool.exe";

        public const string AddInRegistrationName = "AddIn";
        public const string SchemesDirectoryName = "Schemes";
        public const string SchemeName = "Product";
        public const string CompanyDirectoryName = "DeveloperTools";

        /// <summary>
        /// A <see cref="System.Guid"/> format letter: the package cache folder's name.
        /// </summary>
        public const string PackageCacheDirectoryGuidFormat = "D";

        /// <summary>
        /// The product's key, followed by its product code in braces.
        /// </summary>
        public const string ProductRegistryKeyPathPrefix = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\";

        public const string ShortcutArguments = "/ui";

        // The tools' command line: /action:<action> /options:<option>;<option>
        public const string ApplyArgumentPrefix = "/action:";
        public const string ActionArgumentSuffix = "";
        public const string OptionsArgumentPrefix = " /options:";
        public const string OptionsSeparator = ";";
        public const string OptionsArgumentSuffix = "";

        // The access-control tool's command line around the temp folder: users get modify rights
        // on it, or lose them again.
        public const string ConfigureTempDirectoryArgumentsPrefix = "/grant *S-1-5-32-545:(OI)(CI)M ";
        public const string UnconfigureTempDirectoryArgumentsPrefix = "/remove:g *S-1-5-32-545 ";
        public const string TempDirectoryArgumentsSuffix = " /T /C /Q";
    }
}
