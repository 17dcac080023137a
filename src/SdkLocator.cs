/*
 * Yields possible SDK install directories lazily in a fixed order: environment roots, the running
 * host's own directory, platform-specific locations, host directories and then PATH directories,
 * each tagged with an optional architecture and, for the first, second, fourth and fifth groups, a
 * source. SearchFlags turn off groups, and NoEnvironment also turns off the host and PATH groups.
 * Platform locators pick Windows, macOS or Linux at enumeration time and check fixed folders,
 * registry values or version-matched directories. Duplicates across groups are not removed, so
 * callers see the same directory once per group that finds it.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Talrono.FX.Math.Intervals;
using Microsoft.Win32;

static partial class SdkLocator
{
    /// <summary>
    /// Nothing runs until the caller enumerates, so an unsupported platform throws only after
    /// environment and process candidates have already been yielded. Stopping early skips later
    /// groups entirely.
    /// </summary>
    public static IEnumerable<SdkCandidate> EnumerateCandidates(SearchFlags flags, Interval<Version> versions)
    {
        if ((flags & SearchFlags.NoEnvironment) == 0)
        {
            foreach (var root in EnumerateEnvironmentRoots())
            {
                var candidate = new SdkCandidate(Path.GetFullPath(root.Path), root.Architecture);
                candidate.SetSource(CandidateSource.Environment);
                yield return candidate;
            }
        }

        // The process group is skipped when NoProcess is set or ProcessHost reports it is
        // unavailable.
        if ((flags & SearchFlags.NoProcess) == 0 && ProcessHost.IsAvailable())
        {
            string? processPath = ProcessHost.GetExecutablePath();
            // A directory counts only when the running executable's file name matches the host
            // executable name under the library's path comparison. For example, a process started
            // from some other executable yields nothing here.
            if (processPath != null &&
                Path.GetFileName(processPath).Equals(SdkHost.GetExecutableName(), Talrono.FX.IO.FileSystem.PathComparison))
            {
                string? directory = Path.GetDirectoryName(processPath);
                if (!string.IsNullOrEmpty(directory))
                {
                    // Unlike the environment and host groups, this path is not passed through
                    // GetFullPath, and the candidate takes the current process architecture.
                    var candidate = new SdkCandidate(directory, RuntimeInformation.ProcessArchitecture);
                    candidate.SetSource(CandidateSource.Process);
                    yield return candidate;
                }
            }
        }

        IEnumerable<SdkCandidate> platformCandidates;
        // The OS checks run in order, and only the first match is used. The versions interval
        // reaches only the macOS and Linux locators.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            platformCandidates = Platforms.WindowsLocator.EnumerateCandidates();
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            platformCandidates = Platforms.MacOsLocator.EnumerateCandidates(versions);
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            platformCandidates = Platforms.LinuxLocator.EnumerateCandidates(versions);
        else
            throw new PlatformNotSupportedException();

        foreach (var candidate in platformCandidates)
        {
            yield return candidate;
        }

        // Setting either NoEnvironment or NoHost skips this group, because both bits are tested
        // together.
        if ((flags & (SearchFlags.NoEnvironment | SearchFlags.NoHost)) == 0)
        {
            // Resolve the host.
            foreach (string directory in EnumerateHostDirectories())
            {
                // A null architecture leaves the architecture unspecified, unlike the environment
                // roots, where the second root is pinned to X86.
                var candidate = new SdkCandidate(Path.GetFullPath(directory), null);
                candidate.SetSource(CandidateSource.Host);
                yield return candidate;
            }
        }

        // This group needs both NoEnvironment and NoPath clear. Its directories are yielded as
        // EnumeratePathDirectories returns them, without GetFullPath.
        if ((flags & (SearchFlags.NoEnvironment | SearchFlags.NoPath)) == 0)
        {
            // Resolve from the system path.
            foreach (string directory in EnumeratePathDirectories())
            {
                var candidate = new SdkCandidate(directory, null);
                candidate.SetSource(CandidateSource.Path);
                yield return candidate;
            }
        }
    }

    /// <summary>
    /// Yields at most two roots, each from its own environment variable. Directory.Exists returns
    /// false for a null path, so an unset variable yields nothing.
    /// </summary>
    static IEnumerable<(string Path, Architecture? Architecture)> EnumerateEnvironmentRoots()
    {
        {
            // The first root carries no architecture, while the second is tagged X86.
            string? path = NormalizePath(Environment.GetEnvironmentVariable(StringTable.GetString(527103628)));
            if (Directory.Exists(path))
                yield return (path, null);
        }

        {
            string? path = NormalizePath(Environment.GetEnvironmentVariable(StringTable.GetString(527103678)));
            if (Directory.Exists(path))
                yield return (path, Architecture.X86);
        }
    }

    /// <summary>
    /// The first variable goes through NormalizeSearchPath and the second through NormalizePath.
    /// Either one is yielded only when the resulting directory exists.
    /// </summary>
    static IEnumerable<string> EnumerateHostDirectories()
    {
        {
            string? path = NormalizeSearchPath(Environment.GetEnvironmentVariable(StringTable.GetString(527103317)));
            if (Directory.Exists(path))
                yield return path;
        }

        {
            string? path = NormalizePath(Environment.GetEnvironmentVariable(StringTable.GetString(527103308)));
            if (Directory.Exists(path))
                yield return path;
        }
    }

    static partial class Platforms
    {
        public static class MacOsLocator
        {
            /// <summary>
            /// Checks two fixed locations with PackageLocator.IsSdkRoot. The second is tagged X64,
            /// and the first has no architecture.
            /// </summary>
            public static IEnumerable<SdkCandidate> EnumerateCandidates(Interval<Version> versions)
            {
                string path = StringTable.GetString(527103424);
                if (PackageLocator.IsSdkRoot(path))
                    yield return new SdkCandidate(path, null);

                path = StringTable.GetString(527103462);
                if (PackageLocator.IsSdkRoot(path))
                    yield return new SdkCandidate(path, Architecture.X64);
            }
        }

        public static partial class PackageLocator
        {
            /// <summary>
            /// Reads every config file in the default scope and yields each selected element's path
            /// that passes IsSdkRoot. Within a file, element order follows SelectElements.
            /// </summary>
            public static IEnumerable<SdkCandidate> EnumerateCandidates()
            {
                foreach (var configFile in ConfigFileLocator.EnumerateConfigFiles(ConfigFileScope.Default))
                {
                    var document = ConfigReader.Load(configFile);
                    foreach (var element in document.SelectElements(StringTable.GetString(527103360), ElementSearchOption.None))
                    {
                        string path = document.GetElementPath(element);
                        if (IsSdkRoot(path))
                            yield return new SdkCandidate(path, null);
                    }
                }
            }
        }

        public static class LinuxLocator
        {
            /// <summary>
            /// Yields a fixed root, then a folder under the user profile, then version directories
            /// for the current target runtime, each only if IsSdkRoot accepts it.
            /// </summary>
            public static IEnumerable<SdkCandidate> EnumerateCandidates(Interval<Version> versions)
            {
                string path = StringTable.GetString(527103290);
                if (PackageLocator.IsSdkRoot(path))
                    yield return new SdkCandidate(path, null);

                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), StringTable.GetString(527103442));
                if (PackageLocator.IsSdkRoot(path))
                    yield return new SdkCandidate(path, null);

                foreach (var candidate in EnumerateVersionDirectories(TargetRuntime.GetVersion()))
                    yield return candidate;

                IEnumerable<SdkCandidate> EnumerateVersionDirectories(Version version)
                {
                    // The range runs from the runtime version up to the next major version. For
                    // example, 8.0.1 gives 8.0.1 to 9.0, and if the requested versions do not
                    // overlap it, no directory is scanned.
                    var range = ValueInterval.Create(version, new Version(version.Major + 1, 0));
                    if (!versions.Overlaps(range))
                        yield break;

                    string baseDirectory = StringTable.GetString(527103254);
                    if (!Directory.Exists(baseDirectory))
                        yield break;

                    // The search pattern is formatted with the major version in both slots. Each
                    // matching subdirectory is still checked with IsSdkRoot before it is yielded.
                    foreach (string directory in Directory.EnumerateDirectories(
                        baseDirectory,
                        string.Format(StringTable.GetString(527103244), version.Major, version.Major)))
                    {
                        if (PackageLocator.IsSdkRoot(directory))
                            yield return new SdkCandidate(directory, null);
                    }
                }
            }
        }

        public static partial class WindowsLocator
        {
            /// <summary>
            /// Program Files and registry candidates depend on the process architecture from
            /// ProcessHost, not the OS architecture.
            /// </summary>
            public static IEnumerable<SdkCandidate> EnumerateCandidates()
            {
                Architecture? processArchitecture = ProcessHost.GetArchitecture();
                // An X86 process uses the default Program Files folder and the default registry
                // view, and tags both results X86.
                if (processArchitecture == Architecture.X86)
                {
                    string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), StringTable.GetString(527207010));
                    if (IsSdkRoot(path))
                        yield return new SdkCandidate(path, Architecture.X86);

                    foreach (var candidate in EnumerateInstallLocations(RegistryView.Default, Architecture.X86))
                        yield return candidate;
                }
                else
                {
                    string programFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    string path = Path.Combine(programFilesX86, StringTable.GetString(527207010));
                    if (IsSdkRoot(path))
                        yield return new SdkCandidate(path, Architecture.X86);

                    // The environment variable takes priority, and the ProgramFiles special folder
                    // is used when Nullify gives null.
                    string programFiles =
                        Talrono.FX.Empty.Nullify(Environment.GetEnvironmentVariable(StringTable.GetString(527094761))) ??
                        Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    // When both folders are equivalent, the second check is skipped, so the same
                    // directory is not yielded twice with different architectures.
                    if (!Talrono.FX.IO.FileSystem.PathsAreEquivalent(programFiles, programFilesX86))
                    {
                        path = Path.Combine(programFiles, StringTable.GetString(527207010));
                        if (IsSdkRoot(path))
                            yield return new SdkCandidate(path, processArchitecture);
                    }

                    // The 32-bit registry view is read first and tagged X86, then the 64-bit view
                    // with the process architecture.
                    foreach (var candidate in EnumerateInstallLocations(RegistryView.Registry32, Architecture.X86))
                        yield return candidate;

                    foreach (var candidate in EnumerateInstallLocations(RegistryView.Registry64, processArchitecture))
                        yield return candidate;
                }
            }

            public static IEnumerable<SdkCandidate> EnumerateRegisteredCandidates()
            {
                // Unlike EnumerateCandidates, this decides by OS architecture. A 32-bit OS reads
                // only the default view, while any other OS reads both 32-bit and 64-bit views.
                if (RuntimeInformation.OSArchitecture == Architecture.X86)
                {
                    foreach (var candidate in EnumerateInstalledVersions(RegistryView.Default))
                        yield return candidate;
                }
                else
                {
                    foreach (var candidate in EnumerateInstalledVersions(RegistryView.Registry32))
                        yield return candidate;

                    foreach (var candidate in EnumerateInstalledVersions(RegistryView.Registry64))
                        yield return candidate;
                }
            }

            static IEnumerable<SdkCandidate> EnumerateInstalledVersions(RegistryView view)
            {
                // The using blocks stay open across yields and are disposed when the caller
                // finishes or abandons the enumeration.
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (var key = baseKey.OpenSubKey(StringTable.GetString(527103173)))
                {
                    if (key == null)
                        yield break;

                    foreach (string name in key.GetSubKeyNames())
                    {
                        Architecture architecture;
                        // Subkey names are matched case-insensitively against three names that map
                        // to X86, X64 and Arm64. Any other subkey is skipped.
                        if (name.Equals(StringTable.GetString(527247509), StringComparison.OrdinalIgnoreCase))
                            architecture = Architecture.X86;
                        else if (name.Equals(StringTable.GetString(527092841), StringComparison.OrdinalIgnoreCase))
                            architecture = Architecture.X64;
                        else if (name.Equals(StringTable.GetString(527247544), StringComparison.OrdinalIgnoreCase))
                            architecture = Architecture.Arm64;
                        else
                            continue;

                        using (var architectureKey = key.OpenSubKey(name))
                        {
                            if (architectureKey == null)
                                continue;

                            // A string value is used directly. If it is present but the directory
                            // is missing, the nested key is not tried.
                            if (architectureKey.GetValue(StringTable.GetString(527103211)) is string path)
                            {
                                if (Directory.Exists(path))
                                    yield return new SdkCandidate(path, architecture);
                            }
                            else
                            {
                                // The nested key is read only when the direct value is absent or
                                // not a string. A missing nested key moves on to the next
                                // architecture subkey.
                                using (var nestedKey = architectureKey.OpenSubKey(StringTable.GetString(527103105)))
                                {
                                    if (nestedKey == null)
                                        continue;

                                    string? nestedPath = nestedKey.GetValue(StringTable.GetString(527201317)) as string;
                                    if (Directory.Exists(nestedPath))
                                        yield return new SdkCandidate(nestedPath, architecture);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Reads the same value name from two subkeys of one base key. A missing subkey gives a
            /// null path, which Directory.Exists rejects, so each subkey yields at most one
            /// candidate, tagged with the given architecture.
            /// </summary>
            static IEnumerable<SdkCandidate> EnumerateInstallLocations(RegistryView view, Architecture? architecture)
            {
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (var key = baseKey.OpenSubKey(StringTable.GetString(527103084)))
                {
                    // A missing base key ends the enumeration before either subkey is read.
                    if (key == null)
                        yield break;

                    using (var subKey = key.OpenSubKey(StringTable.GetString(527102986)))
                    {
                        string? path = subKey?.GetValue(StringTable.GetString(527096401)) as string;
                        if (Directory.Exists(path))
                            yield return new SdkCandidate(path, architecture);
                    }

                    using (var subKey = key.OpenSubKey(StringTable.GetString(527103022)))
                    {
                        string? path = subKey?.GetValue(StringTable.GetString(527096401)) as string;
                        if (Directory.Exists(path))
                            yield return new SdkCandidate(path, architecture);
                    }
                }
            }
        }
    }
}
