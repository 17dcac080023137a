/*
 * Tests the product catalog and the registry-driven product queries. Seed writes a Directory value
 * under a product's root plus a subkey from the string table. The tests read install state and
 * completeness from that value and register and unregister an integration entry. They also check
 * the environment queries for an express edition, a running IDE and full integration. Keys are
 * written under HKLM and removed by the tests that create them.
 */
using System.Linq;
using Microsoft.Win32;
using Talrono.Eazfuscator.NET.Deployment.Installer;
using Xunit;

public class ProductEnvironmentTests
{
    /// <summary>
    /// Returns the key name so the caller can delete the tree afterwards.
    /// </summary>
    static string Seed(InstallationDetector detector, string directory)
    {
        var name = detector.GetRoot() + StringTable.GetString(-1652478946);
        using (var key = Registry.LocalMachine.CreateSubKey(name))
            key.SetValue("Directory", directory);
        return name;
    }

    [Fact]
    public void CatalogHasEachNamedKindAndEdition()
    {
        var products = ProductCatalog.GetProducts(ProductKinds.All).ToList();
        // 41 entries, each with its own root; adding or dropping a kind/edition pair changes both
        // counts.
        Assert.Equal(41, products.Count);
        Assert.Equal(41, products.Select(p => p.GetRoot()).Distinct().Count());
        Assert.Contains(products, p => p.GetKind() == InstallationKind.Trial && p.GetPlatform() == PlatformKind.Standalone);
        // The Advanced and Standalone pair is left out of the catalog.
        Assert.DoesNotContain(products, p => p.GetKind() == InstallationKind.Advanced && p.GetPlatform() == PlatformKind.Standalone);
    }

    [Fact]
    public void StateFollowsRegistry()
    {
        var detector = new InstallationDetector(InstallationKind.Standard, PlatformKind.MarkItZero);
        Assert.Equal(ProductState.Absent, detector.GetState());
        // A key pointing to a missing folder makes the product Partial, which is not complete.
        var name = Seed(detector, TestSetup.Root + "/missing");
        Assert.Equal(ProductState.Partial, detector.GetState());
        Assert.False(detector.IsComplete());
        // Seeding again overwrites the same value, and now the folder exists.
        Seed(detector, TestSetup.Root);
        Assert.Equal(ProductState.Installed, detector.GetState());
        // The key must be deleted because HKLM keeps it for later tests.
        Registry.LocalMachine.DeleteSubKeyTree(name);
    }

    [Fact]
    public void IntegrationRegistersAndUnregisters()
    {
        var detector = new InstallationDetector(InstallationKind.Professional, PlatformKind.Ultimate);
        // Register writes the path and directory as the Path and Directory values of root\name.
        detector.GetRegistryProbe().Register("addin", "/opt/tool/setup", null, "/opt/tool", IntegrationRegistrationOptions.None);
        using (var key = Registry.LocalMachine.OpenSubKey(detector.GetRoot() + "\\addin"))
        {
            Assert.Equal("/opt/tool/setup", key.GetValue("Path"));
            Assert.Equal("/opt/tool", key.GetValue("Directory"));
        }
        // After registration, HasSettings(true) reports settings present.
        Assert.True(detector.HasSettings(true));
        detector.GetRegistryProbe().Unregister("addin");
        Assert.Null(Registry.LocalMachine.OpenSubKey(detector.GetRoot() + "\\addin"));
    }

    [Fact]
    public void ExpressUsedFallsBackToInstalledExpress()
    {
        // False before any seed; an installed MarkItZero/Standalone product then makes it true.
        Assert.False(ProductEnvironment.IsVisualStudioExpressUsed());
        var name = Seed(new InstallationDetector(InstallationKind.MarkItZero, PlatformKind.Standalone), TestSetup.Root);
        Assert.True(ProductEnvironment.IsVisualStudioExpressUsed());
        Registry.LocalMachine.DeleteSubKeyTree(name);
    }

    [Fact]
    public void NoIdeRunsHere()
    {
        Assert.False(ProductEnvironment.IsVisualStudioRunning());
        // With no IDE process running, the product is reported as fully integrated.
        Assert.True(ProductEnvironment.IsProductCompletelyIntegrated());
    }
}
