namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// The names of the parameters that the installer host passes to <see cref="ProductInstaller"/>.
    /// </summary>
    public static class ParameterNames
    {
        public const string CustomActionData = "CustomActionData";
        public const string ProductCustomActionData = "ProductCustomActionData";
        public const string VsShellFolderPath = "VsShellFolderPath";
        public const string InstallerOptions = "InstallerOptions";
        public const string IsElevated = "IsElevated";
        public const string PackagePath = "PackagePath";
        public const string ProductCode = "ProductCode";
    }
}
