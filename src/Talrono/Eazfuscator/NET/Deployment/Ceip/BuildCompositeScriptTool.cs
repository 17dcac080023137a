namespace Talrono.Eazfuscator.NET.Deployment.Ceip
{
    static class BuildCompositeScriptTool
    {
        /// <summary>
        /// The machine-wide variable that names the folder the build takes the product's packages from.
        /// </summary>
        public const string NugetPackagesPathEnv = "DEVELOPER_TOOLS_PACKAGES_PATH";
    }
}
