/*
 * Tests installation detection against the real registry: root naming by kind, edition and process
 * bitness, and detection that needs a seeded key whose directory exists. It also covers rejection
 * of editions that have no name, root resolution for a current-user entry, a registry writer's
 * write and delete round trip, the key prefixes the opener accepts, and subkey enumeration. The
 * tests create keys under HKLM and HKCU, so they need write access to both hives.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

public class InstallationDetectorTests
{
    /// <summary>
    /// "64" in a 64-bit process and empty in a 32-bit one, so the expected root prefix follows the
    /// process bitness.
    /// </summary>
    static readonly string Bits = IntPtr.Size == 8 ? "64" : "";

    [Fact]
    public void InstallRootFollowsKindAndEdition()
    {
        var advanced = new InstallationDetector(InstallationKind.Advanced, PlatformKind.Community);
        Assert.StartsWith("Talrono." + Bits, advanced.GetRoot());
        Assert.EndsWith(".Community\\Confuser8.0", advanced.GetRoot());
        var community = new InstallationDetector(InstallationKind.Community, PlatformKind.Enterprise);
        // The expected edition segment is read from the string table, so this assertion follows
        // whatever that entry holds.
        Assert.EndsWith("." + StringTable.GetString(-1652478274) + "\\Confuser14.0", community.GetRoot());
        // SetRoot replaces the computed root, and GetRoot returns the override verbatim.
        community.SetRoot("elsewhere");
        Assert.Equal("elsewhere", community.GetRoot());
    }

    [Fact]
    public void InstalledOnlyWithExistingDirectory()
    {
        var detector = new InstallationDetector(InstallationKind.Cloud, PlatformKind.Professional);
        // No key is seeded yet, so detection must report false.
        Assert.False(detector.IsInstalledInRegistry());
        // The detector reads the Directory value under this subkey and also requires that folder
        // to exist, so a path to a missing folder still counts as not installed.
        using (var key = Registry.LocalMachine.CreateSubKey(detector.GetRoot() + StringTable.GetString(-1652478946)))
        {
            key.SetValue("Directory", Path.Combine(TestSetup.Root, "missing"));
            Assert.False(detector.IsInstalledInRegistry());
            key.SetValue("Directory", TestSetup.Root);
        }
        Assert.True(detector.IsInstalledInRegistry());
        // Passing true still finds no product process, because none runs on the test machine.
        Assert.False(detector.IsProcessRunning(true));
    }

    [Fact]
    public void EditionWithoutNameThrows()
    {
        // Standard paired with InstallSystem has no edition name, so the constructor refuses it.
        Assert.Throws<NotSupportedException>(() => new InstallationDetector(InstallationKind.Standard, PlatformKind.InstallSystem));
    }

    [Fact]
    public void StandaloneNameAndFileLookup()
    {
        var entry = new CurrentUserEntry(PlatformKind.Standalone);
        var name = StringTable.GetString(-1652478427);
        Assert.Equal(name, entry.OriginalExecutableName);
        Assert.EndsWith("." + name + "\\Confuser10.0", entry.InstallRoot);
        Assert.EndsWith("." + name + "\\Confuser10.0", entry.ResolveRoot("7", PathKind.Default));
        // A null version must give exactly this string, so nothing may be added before or after
        // it.
        Assert.Equal("Talrono.Eazfuscator.NET." + name + "\\Confuser10.0", entry.ResolveRoot(null, PathKind.Default));
        // No locator resolves a directory, so a file lookup passes the base's null through.
        Assert.Null(entry.ResolveRoot("7", PathKind.File));
    }

    [Fact]
    public void RegistryPathWritesAndDeletesUnderLocalMachine()
    {
        var path = new RegistryPath(HiveKind.LocalMachineTopLevel);
        // Assert.Throws needs the exact type, so OpenKey must throw Exception itself, not a
        // subclass.
        Assert.Throws<Exception>(() => path.OpenKey("absent", false));
        var writer = path.GetValueWriter();
        writer.WriteDefaultValue("entry", "value");
        // Reflection reaches the private key opener so the value is read back from the same key
        // the writer used; renaming that method breaks this test.
        var openSession = typeof(RegistryValueWriter).GetMethod("OpenUserSessionRegistryKey", BindingFlags.NonPublic | BindingFlags.Instance);
        using (var session = (RegistryKey)openSession.Invoke(writer, null))
        using (var entry = session.OpenSubKey("entry"))
            Assert.Equal("value", entry.GetValue(null));
        // The first delete finds the key and returns true; the second finds nothing and returns
        // false rather than throwing.
        Assert.True(writer.TryDeleteKey("entry"));
        Assert.False(writer.TryDeleteKey("entry"));
    }

    [Fact]
    public void KeyOpenerKnowsTwoPrefixes()
    {
        using (var created = RegistryKeyOpener.CreateKey(@"HKEY_CURRENT_USER\opener\a"))
            Assert.NotNull(created);
        using (var opened = RegistryKeyOpener.OpenKey(@"HKEY_CURRENT_USER\opener\a", false))
            Assert.NotNull(opened);
        using (var users = RegistryKeyOpener.CreateKey(@"HKEY_USERS\opener"))
            Assert.NotNull(users);
        // Only the current-user and users hives are recognised; any other prefix yields null.
        Assert.Null(RegistryKeyOpener.CreateKey(@"HKEY_LOCAL_MACHINE\opener"));
        // Prefix matching is case-sensitive, so the lower-case spelling gives null.
        Assert.Null(RegistryKeyOpener.OpenKey(@"hkey_current_user\opener\a", false));
    }

    [Fact]
    public void EnumerateSubkeysOpensEachChild()
    {
        using (var parent = Registry.CurrentUser.CreateSubKey("enumerated"))
        {
            parent.CreateSubKey("one").Close();
            parent.CreateSubKey("two").Close();
            // Each child key is disposed as soon as its name is read, and sorting keeps the
            // comparison independent of enumeration order.
            var names = EnumerationSources.EnumerateSubkeys(parent).Select(k => { using (k) return k.Name; }).OrderBy(n => n);
            Assert.Equal(new[] { parent.Name + "\\one", parent.Name + "\\two" }, names);
        }
    }
}
