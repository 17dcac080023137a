using System.Collections.Generic;
using System.Linq;
using Talrono.Eazfuscator.NET.VisualStudio;

/// <summary>
/// An installation as a Visual Studio product: the kind is the version, the platform the edition
/// (the standalone edition is Express).
/// </summary>
sealed partial class InstallationDetector
{
    /// <summary>
    /// The detectors of every kind and edition that the registry shows installed.
    /// </summary>
    public static IEnumerable<InstallationDetector> InstalledVersions =>
        ProductCatalog.GetProducts(ProductKinds.All).Where(x => x.IsInstalledInRegistry());

    /// <summary>
    /// The executable names of the locators, one for each name.
    /// </summary>
    public static IEnumerable<string> GetProcessNames(VisualStudioEditions editions) =>
        ProductCatalog.GetProducts(ProductKinds.All).Select(x => x.GetProcessName()).Distinct();

    /// <summary>
    /// Absent without the installation's key; Partial while its Directory names no existing folder.
    /// </summary>
    public ProductState GetState()
    {
        using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(GetRoot() + StringTable.GetString(-1652478946), false))
        {
            if (key == null)
                return ProductState.Absent;
        }
        return IsInstalledInRegistry() ? ProductState.Installed : ProductState.Partial;
    }

    public bool IsComplete() => IsInstalledInRegistry();

    /// <summary>
    /// Whether the instance's root key is there, under HKLM or else under HKCU.
    /// </summary>
    public bool HasSettings(bool localMachine)
    {
        var hive = localMachine ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser;
        using (var key = hive.OpenSubKey(GetRoot(), false))
            return key != null;
    }

    public bool IsExpressUsed() => GetPlatform() == PlatformKind.Standalone && IsInstalledInRegistry();
}
