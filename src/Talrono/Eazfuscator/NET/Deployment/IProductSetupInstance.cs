namespace Talrono.Eazfuscator.NET.Deployment
{
    interface IProductSetupInstance
    {
        /// <summary>
        /// The folder that the product's assemblies were installed to.
        /// </summary>
        string InstallationPath { get; }
    }
}
