using Microsoft.Win32;

namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// The machine's named scheme folders, kept in the registry: one value a scheme, holding its folder.
    /// </summary>
    sealed class SchemeCatalog
    {
        public const string KeyPath = @"Software\" + DeploymentConfiguration.CompanyDirectoryName + @"\Schemes";

        public void Register(string name, string folderPath)
        {
            using RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath);
            key.SetValue(name, folderPath);
        }

        public void Unregister(string name)
        {
            using RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath, true);
            key?.DeleteValue(name, false);
        }
    }
}
