namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// The custom actions: the values of <see cref="ParameterNames.CustomActionData"/>, also handed to the tools.
    /// </summary>
    public static class CustomActions
    {
        public const string InstallProduct = "InstallProduct";
        public const string UninstallProduct = "UninstallProduct";
        public const string FinalizeProductInstall = "FinalizeProductInstall";
        public const string FinalizeProductUninstall = "FinalizeProductUninstall";
    }
}
