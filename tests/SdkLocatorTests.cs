/*
 * Tests where SdkLocator looks for SDK roots and what it reports for each source. Every fake root
 * is a fresh folder under TestSetup.Root that holds an empty file named after the host executable.
 * Each test sets environment variables, the current directory or registry keys, runs the locator,
 * and restores what it changed in a finally. The sources covered are environment roots, PATH
 * entries, SearchFlags switches, Linux version folders checked against the runtime major, registry
 * architecture subkeys, and roots read from a user config file.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Talrono.FX.Math.Intervals;
using Xunit;

public class SdkLocatorTests
{
    /// <summary>
    /// Both bounds are null; tests pass it wherever version filtering is not under test.
    /// </summary>
    static readonly Interval<Version> AnyVersion = new Interval<Version>(null, null);

    static string NewSdkRoot(params string[] parts)
    {
        // A new Guid folder per call keeps roots from different tests apart within one run.
        string path = Path.Combine(new[] { TestSetup.Root, "sdk", Guid.NewGuid().ToString("N") }.Concat(parts).ToArray());
        Directory.CreateDirectory(path);
        // Only the file's name matters: the SearchPath test shows that a folder without it is not
        // reported.
        File.WriteAllText(Path.Combine(path, SdkHost.GetExecutableName()), "");
        return path;
    }

    static void WithVariables(Action action, params (string Name, string Value)[] variables)
    {
        // Prior values are read first (null when unset), so the finally can put them back or
        // remove the variable again.
        var saved = variables.Select(v => Environment.GetEnvironmentVariable(v.Name)).ToArray();
        try
        {
            foreach (var v in variables)
                Environment.SetEnvironmentVariable(v.Name, v.Value);
            action();
        }
        finally
        {
            for (int i = 0; i < variables.Length; i++)
                Environment.SetEnvironmentVariable(variables[i].Name, saved[i]);
        }
    }

    [Fact]
    public void EnvironmentRoots_AreFullPaths_AndTheSecondIsX86()
    {
        string root = NewSdkRoot(), x86 = NewSdkRoot();
        WithVariables(() =>
        {
            var found = SdkLocator.EnumerateCandidates(SearchFlags.None, AnyVersion)
                .Where(c => c.Source == CandidateSource.Environment)
                .Select(c => (c.Path, c.Architecture));
            // The first value " root/. " has padding, a trailing separator and a dot, yet it is
            // expected back as exactly root. The first root has no architecture and the second has
            // X86.
            Assert.Equal(new[] { (root, (Architecture?)null), (x86, Architecture.X86) }, found);
        }, (StringTable.GetString(527103628), " " + root + Path.DirectorySeparatorChar + ". "), (StringTable.GetString(527103678), x86));
    }

    [Fact]
    public void SearchPath_YieldsOnlyFoldersHoldingTheHost()
    {
        string root = NewSdkRoot();
        // PATH gets this host-less parent, an empty entry and the quoted root. Only root comes
        // back, so the quotes are removed and the other two entries yield nothing.
        string plain = Path.GetDirectoryName(root);
        WithVariables(() =>
        {
            var found = SdkLocator.EnumerateCandidates(SearchFlags.None, AnyVersion).Where(c => c.Source == CandidateSource.Path);
            Assert.Equal(new[] { root }, found.Select(c => c.Path));
        }, ("PATH", string.Join(Path.PathSeparator.ToString(), plain, "", "\"" + root + "\"")));
    }

    [Fact]
    public void SearchFlags_TurnSourcesOff()
    {
        string root = NewSdkRoot();
        WithVariables(() =>
        {
            CandidateSource[] Sources(SearchFlags flags) =>
                SdkLocator.EnumerateCandidates(flags, AnyVersion).Select(c => c.Source).Where(s => s != CandidateSource.None).ToArray();

            Assert.Equal(new[] { CandidateSource.Environment, CandidateSource.Host, CandidateSource.Path }, Sources(SearchFlags.None));
            Assert.Equal(new[] { CandidateSource.Environment, CandidateSource.Path }, Sources(SearchFlags.NoHost));
            Assert.Equal(new[] { CandidateSource.Environment, CandidateSource.Host }, Sources(SearchFlags.NoPath));
            // Nothing tagged remains even though the same variables and PATH are still set.
            Assert.Empty(Sources(SearchFlags.NoEnvironment));
        }, (StringTable.GetString(527103628), root), (StringTable.GetString(527103308), root), ("PATH", root));
    }

    [Fact]
    public void LinuxVersionFolders_AreScannedOnlyWhenTheIntervalOverlapsTheRuntimeMajor()
    {
        // NewSdkRoot gives root/guid/p1/p2, and two GetDirectoryName calls leave root/guid. That
        // folder becomes the working directory, so the candidate is reported by the relative path
        // p1/p2.
        string work = Path.GetDirectoryName(Path.GetDirectoryName(NewSdkRoot(StringTable.GetString(527103254), StringTable.GetString(527103244))));
        string saved = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(work);
        try
        {
            int major = TargetRuntime.GetVersion().Major;
            // With runtime major 8, the interval 8.0 to 9.0 finds the one folder, while 9.0 to
            // 10.0 and 7.0 to 8.0 below find nothing.
            var inside = SdkLocator.Platforms.LinuxLocator.EnumerateCandidates(new Interval<Version>(new Version(major, 0), new Version(major + 1, 0))).ToList();
            Assert.Equal(Path.Combine(StringTable.GetString(527103254), StringTable.GetString(527103244)), Assert.Single(inside).Path);

            Assert.Empty(SdkLocator.Platforms.LinuxLocator.EnumerateCandidates(ValueInterval.Create(new Version(major + 1, 0), new Version(major + 2, 0))));
            Assert.Empty(SdkLocator.Platforms.LinuxLocator.EnumerateCandidates(ValueInterval.Create(new Version(major - 1, 0), new Version(major, 0))));
        }
        finally
        {
            // The current directory is process-wide, so it is restored even when an assertion
            // fails.
            Directory.SetCurrentDirectory(saved);
        }
    }

    [Fact]
    public void RegisteredCandidates_MapArchitectureSubkeys_DirectValueOrNestedKey()
    {
        string x64 = NewSdkRoot(), x86 = NewSdkRoot();
        // TestSetup points MONO_REGISTRY_PATH at this run's folder. The key gets one subkey
        // holding the x64 path directly, one nested key path holding the x86 path, and an "other"
        // subkey.
        using (var key = Registry.LocalMachine.CreateSubKey(StringTable.GetString(527103173)))
        {
            using (var sub = key.CreateSubKey(StringTable.GetString(527092841)))
                sub.SetValue(StringTable.GetString(527103211), x64);
            using (var sub = key.CreateSubKey(StringTable.GetString(527247509) + "\\" + StringTable.GetString(527103105)))
                sub.SetValue(StringTable.GetString(527201317), x86);
            using (var sub = key.CreateSubKey("other"))
                sub.SetValue(StringTable.GetString(527103211), x64);
        }
        try
        {
            // Distinct folds repeated pairs, and OrderBy puts X86 before X64 by enum value. Only
            // two pairs are expected, so "other" adds nothing of its own.
            var found = SdkLocator.Platforms.WindowsLocator.EnumerateRegisteredCandidates().Select(c => (c.Path, c.Architecture)).Distinct().OrderBy(c => c.Architecture);
            Assert.Equal(new[] { (x86, (Architecture?)Architecture.X86), (x64, Architecture.X64) }, found);
        }
        finally
        {
            // Removes the whole test key tree so later runs start without it.
            Registry.LocalMachine.DeleteSubKeyTree(StringTable.GetString(527103173));
        }
    }

    [Fact]
    public void PackageLocator_ReadsRootsFromTheUsersConfigFile()
    {
        // root is guid/sdk, and the config file is written to guid. Its elements hold " sdk " with
        // spaces, "empty" (a folder without the host), and a nested "sdk".
        string root = NewSdkRoot("sdk");
        string config = Path.GetDirectoryName(root);
        Directory.CreateDirectory(Path.Combine(config, "empty"));
        string element = StringTable.GetString(527103360);
        File.WriteAllText(Path.Combine(config, "DeveloperTools.config"),
            $"<c xmlns='urn:x'><{element}> sdk </{element}><{element}>empty</{element}><n><{element}>sdk</{element}></n></c>");
        // Only root, once, is expected: the padded relative entry resolves against the config
        // folder, "empty" is dropped, and the nested copy adds no second entry.
        WithVariables(() =>
            Assert.Equal(new[] { root }, SdkLocator.Platforms.PackageLocator.EnumerateCandidates().Select(c => c.Path)),
            ("XDG_CONFIG_HOME", config));
    }
}
