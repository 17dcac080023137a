/*
 * Drives ProductInstaller.Run the way the installer host does: it fills Parameters, chiefly
 * CustomActionData, and then runs the action. Each test then checks registry values, files, the
 * ".args" files that stub tools leave in the installation folder, and the step names written to
 * Trace. The static constructor puts that folder first on PATH. Each test seeds the keys it needs
 * and removes them in finally, because HKLM and HKCU keep state between tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Talrono.Eazfuscator.NET.Deployment;
using Talrono.Eazfuscator.NET.Deployment.Installer;
using Xunit;
using static Talrono.Eazfuscator.NET.Deployment.DeploymentConfiguration;

/// <summary>
/// The installer's custom actions, run as the installer host runs them; the stand-in tools lie in
/// the installation folder (the test output), the access-control tool is found on PATH.
/// </summary>
public class ProductInstallerTests
{
    /// <summary>
    /// The folder of the assembly that holds ProductDeploymentService, which here is the test
    /// output.
    /// </summary>
    static readonly string Root = ProductDeploymentService.Default.RootSetupInstance.InstallationPath;

    /// <summary>
    /// Putting Root first makes the stubs there win over same-named tools elsewhere on PATH. This
    /// runs once, before the first test.
    /// </summary>
    static ProductInstallerTests() =>
        Environment.SetEnvironmentVariable("PATH", Root + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

    /// <summary>
    /// Runs the action with the parameters and returns its trace; the listeners that Run adds go again.
    /// </summary>
    static string Run(params string[] parameters)
    {
        var installer = new ProductInstaller();
        foreach (var parameter in parameters)
            installer.Parameters[parameter.Split('=')[0]] = parameter.Substring(parameter.IndexOf('=') + 1);
        // Earlier ".args" files are removed so that Args reports null unless a tool ran during
        // this action.
        File.Delete(Path.Combine(Root, ProtectedConfigurationToolFileName + ".args"));
        File.Delete(Path.Combine(Root, AddInInstallerFileName + ".args"));

        // A snapshot, so only the listeners added during the run (by the test and by Run) are
        // removed afterwards.
        var before = Trace.Listeners.Cast<TraceListener>().ToList();
        var trace = new StringWriter();
        Trace.Listeners.Add(new TextWriterTraceListener(trace));
        try
        {
            installer.Run();
        }
        finally
        {
            // ToList copies the set first, because removing from Trace.Listeners while enumerating
            // it would fail.
            foreach (var listener in Trace.Listeners.Cast<TraceListener>().Except(before).ToList())
            {
                Trace.Listeners.Remove(listener);
                listener.Dispose();
            }
        }
        return trace.ToString();
    }

    static string Args(string tool)
    {
        var path = Path.Combine(Root, tool + ".args");
        // Null means the tool was not started during the last Run.
        return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
    }

    static object Value(RegistryKey root, string keyName, string name)
    {
        using var key = root.OpenSubKey(keyName);
        // Null when the key is missing.
        return key?.GetValue(name);
    }

    /// <summary>
    /// A new detector on each access, always for the same kind and edition.
    /// </summary>
    static InstallationDetector Product => new InstallationDetector(InstallationKind.Professional, PlatformKind.Ultimate);

    static string SeedProduct()
    {
        var name = Product.GetRoot() + StringTable.GetString(-1652478946);
        using (var key = Registry.LocalMachine.CreateSubKey(name))
            key.SetValue("Directory", TestSetup.Root);
        return name;
    }

    [Fact]
    public void InstallRegistersAddInAndSchemesAndRunsTools()
    {
        var product = SeedProduct();
        var schemes = Directory.CreateDirectory(Path.Combine(Root, SchemesDirectoryName)).FullName;
        try
        {
            // The options "b;a;b" reach the tool as "b;a": duplicates are dropped and first-seen
            // order is kept.
            var trace = Run("CustomActionData=InstallProduct", "InstallerOptions=b;a;b");

            Assert.Equal(Path.Combine(Root, AddInInstallerFileName), Value(Registry.LocalMachine, Product.GetRoot() + "\\" + AddInRegistrationName, "Path"));
            Assert.Equal(schemes, Value(Registry.LocalMachine, SchemeCatalog.KeyPath, SchemeName));
            Assert.Equal("/action:InstallProduct /options:b;a", Args(ProtectedConfigurationToolFileName));
            // The trace shows which steps ran: the temp-directory step must be absent and the
            // reset request present.
            Assert.DoesNotContain("ConfigureTempDirectory", trace);
            Assert.Contains("RequestVisualStudioReset", trace);
        }
        finally
        {
            // Passing false means a missing key is not an error during cleanup.
            Registry.LocalMachine.DeleteSubKeyTree(product, false);
            Registry.LocalMachine.DeleteSubKeyTree(Product.GetRoot(), false);
            Directory.Delete(schemes);
        }
    }

    [Fact]
    public void UninstallRemovesRegistrationsSchemeAndLog()
    {
        var product = SeedProduct();
        Product.GetRegistryProbe().Register(AddInRegistrationName, "tool", null, Root, IntegrationRegistrationOptions.None);
        new SchemeContext(SchemeContextOptions.None).GetCatalog().Register(SchemeName, Root);
        var log = Path.Combine(Root, AddInInstallerUnregistrationLogFileName);
        File.WriteAllText(log, "");
        // The HKLM factory value must survive uninstall (checked below), unlike the HKCU one
        // removed by finalize.
        using (var key = Registry.LocalMachine.CreateSubKey(NativeStrings.FactorySettingsPath))
            key.SetValue(NativeStrings.SettingsValueName, 2);
        try
        {
            var trace = Run("CustomActionData=UninstallProduct");

            Assert.Null(Registry.LocalMachine.OpenSubKey(Product.GetRoot() + "\\" + AddInRegistrationName));
            Assert.Null(Value(Registry.LocalMachine, SchemeCatalog.KeyPath, SchemeName));
            // Uninstall also deletes the add-in unregistration log.
            Assert.False(File.Exists(log));
            Assert.Equal(2, Value(Registry.LocalMachine, NativeStrings.FactorySettingsPath, NativeStrings.SettingsValueName));
            Assert.Equal("/action:UninstallProduct", Args(ProtectedConfigurationToolFileName));
            Assert.DoesNotContain("UnconfigureTempDirectory", trace);
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(product, false);
            Registry.LocalMachine.DeleteSubKeyTree(Product.GetRoot(), false);
            Registry.LocalMachine.DeleteSubKeyTree(NativeStrings.FactorySettingsPath, false);
        }
    }

    [Fact]
    public void ReinstallCachesPackageAndVersionThenDeletesCache()
    {
        var code = Guid.NewGuid();
        // The "B" format gives the braced GUID, upper-cased here before it is joined to the
        // prefix.
        var productKey = ProductRegistryKeyPathPrefix + code.ToString("B").ToUpperInvariant();
        Registry.LocalMachine.CreateSubKey(productKey).Dispose();
        var package = Path.Combine(TestSetup.Root, "setup.msi");
        File.WriteAllText(package, "package");
        // The package cache lives under the company folder in common application data.
        var company = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyDirectoryName);
        try
        {
            Run("CustomActionData=InstallProduct", "ProductCustomActionData=Reinstall", "PackagePath=" + package, "ProductCode=" + code);
            // Single also asserts that the package was cached exactly once.
            var cached = Directory.GetFiles(company, "setup.msi", SearchOption.AllDirectories).Single();
            // The cached file's folder is named after the product code in the cache's GUID format.
            Assert.Equal(code.ToString(PackageCacheDirectoryGuidFormat), Path.GetFileName(Path.GetDirectoryName(cached)));
            // The product version is stored with three parts.
            Assert.Equal(ProductInformationService.Default.Version.ToString(3), Value(Registry.LocalMachine, productKey, "ProductVersion"));

            Run("CustomActionData=UninstallProduct", "ProductCustomActionData=Reinstall", "ProductCode=" + code);
            // Uninstall with Reinstall removes the folder above the per-product-code folder, so
            // nothing cached remains.
            Assert.False(Directory.Exists(Path.GetDirectoryName(Path.GetDirectoryName(cached))));
        }
        finally
        {
            // The cache is deleted recursively even if an assertion failed.
            if (Directory.Exists(company))
                Directory.Delete(company, true);
            Registry.LocalMachine.DeleteSubKeyTree(productKey, false);
        }
    }

    [Fact]
    public void FinalizeInstallRunsToolsWithTheAction()
    {
        var trace = Run("CustomActionData=FinalizeProductInstall", "InstallerOptions=x");

        // The protected-configuration tool gets the action and the options.
        Assert.Equal("/action:FinalizeProductInstall /options:x", Args(ProtectedConfigurationToolFileName));
        // The add-in installer gets only the action.
        Assert.Equal("/action:FinalizeProductInstall", Args(AddInInstallerFileName));
        Assert.DoesNotContain("Migrate", trace);
        Assert.Contains("CreateShortcuts", trace);
    }

    [Fact]
    public void FinalizeUninstallDeletesShortcutAndUserFactorySetting()
    {
        // Reflection reads the private shortcut path so the test creates the same file the
        // installer deletes.
        var shortcut = (string)typeof(ProductInstaller).GetMethod("GetShortcutFilePath", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new ProductInstaller(), null);
        Directory.CreateDirectory(Path.GetDirectoryName(shortcut));
        File.WriteAllText(shortcut, "");
        // A per-user factory value that the finalize step must remove.
        using (var key = Registry.CurrentUser.CreateSubKey(NativeStrings.FactorySettingsPath))
            key.SetValue(NativeStrings.SettingsValueName, 5);

        Run("CustomActionData=FinalizeProductUninstall");

        Assert.False(File.Exists(shortcut));
        Assert.Null(Value(Registry.CurrentUser, NativeStrings.FactorySettingsPath, NativeStrings.SettingsValueName));
        Assert.Equal("/action:FinalizeProductUninstall", Args(ProtectedConfigurationToolFileName));
    }

    [Fact]
    public void UnsupportedActionThrows() =>
        Assert.Equal("Unsupported custom action.", Assert.Throws<Exception>(() => Run("CustomActionData=Other")).Message);
}
