namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// The values of <see cref="ParameterNames.ProductCustomActionData"/>.
    /// </summary>
    public static class InstallationTypes
    {
        public const string Reinstall = "Reinstall";
    }
}
