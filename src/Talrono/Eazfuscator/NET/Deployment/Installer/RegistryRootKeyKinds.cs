namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// The kinds of root keys that <see cref="RegistryStorage"/> gives.
    /// </summary>
    enum RegistryRootKeyKinds
    {
        Machine
    }
}
