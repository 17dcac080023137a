using System;
using System.IO;

namespace Talrono.Eazfuscator.NET.Deployment
{
    sealed class ProductDeploymentService
    {
        public static ProductDeploymentService Default { get; } = new ProductDeploymentService();

        public IProductSetupInstance RootSetupInstance { get; } = new SetupInstance();

        public ProductDeploymentKind DeploymentKind =>
#if DEBUG
            ProductDeploymentKind.Debug;
#else
            ProductDeploymentKind.Installed;
#endif

        /// <summary>
        /// Whether the path lies inside the NuGet packages folder (NUGET_PACKAGES, or ~/.nuget/packages).
        /// </summary>
        public bool IsNuGetDeploymentPath(string path)
        {
            var packages = Environment.GetEnvironmentVariable("NUGET_PACKAGES");
            if (string.IsNullOrEmpty(packages))
                packages = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nuget", "packages");
            packages = Path.GetFullPath(packages).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(packages, StringComparison.OrdinalIgnoreCase);
        }

        sealed class SetupInstance : IProductSetupInstance
        {
            public string InstallationPath => Path.GetDirectoryName(typeof(ProductDeploymentService).Assembly.Location);
        }
    }
}
