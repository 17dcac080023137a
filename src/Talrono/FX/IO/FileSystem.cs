#nullable enable

using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Talrono.FX.IO
{
    /// <summary>
    /// File-system rules of the running platform.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// How paths compare: case-insensitive on Windows and macOS, case-sensitive elsewhere.
        /// </summary>
        public static StringComparison PathComparison { get; } =
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) || RuntimeInformation.IsOSPlatform(OSPlatform.OSX)
                ? StringComparison.OrdinalIgnoreCase
                : StringComparison.Ordinal;

        /// <summary>
        /// Whether two paths name the same place once made full and stripped of trailing
        /// separators. Empty or null paths are equivalent only to each other.
        /// </summary>
        public static bool PathsAreEquivalent(string? a, string? b)
        {
            if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
                return string.IsNullOrEmpty(a) && string.IsNullOrEmpty(b);
            return string.Equals(Normalize(a!), Normalize(b!), PathComparison);
        }

        static string Normalize(string path) =>
            Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    }
}
