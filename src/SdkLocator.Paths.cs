#nullable enable

using System;
using System.Collections.Generic;
using System.IO;

static partial class SdkLocator
{
    /// <summary>
    /// An empty value counts as unset.
    /// </summary>
    static string? NormalizePath(string? path) => Talrono.FX.Empty.Nullify(path?.Trim());

    /// <summary>
    /// A search-path entry may also stand in quotes.
    /// </summary>
    static string? NormalizeSearchPath(string? path) => NormalizePath(path?.Trim().Trim('"'));

    /// <summary>
    /// The folders on the search path that hold the SDK host, in their order there.
    /// </summary>
    static IEnumerable<string> EnumeratePathDirectories()
    {
        string? searchPath = Environment.GetEnvironmentVariable("PATH");
        if (searchPath == null)
            yield break;

        foreach (string entry in searchPath.Split(Path.PathSeparator))
        {
            string? directory = NormalizeSearchPath(entry);
            if (directory != null && Platforms.PackageLocator.IsSdkRoot(directory))
                yield return Path.GetFullPath(directory);
        }
    }

    internal static partial class Platforms
    {
        public static partial class PackageLocator
        {
            /// <summary>
            /// A folder that holds the SDK host.
            /// </summary>
            public static bool IsSdkRoot(string path) =>
                !string.IsNullOrEmpty(path) && File.Exists(Path.Combine(path, SdkHost.GetExecutableName()));
        }

        public static partial class WindowsLocator
        {
            static bool IsSdkRoot(string path) => PackageLocator.IsSdkRoot(path);
        }
    }
}
