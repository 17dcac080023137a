using System;
using System.IO;
using System.Linq;

namespace Talrono.FX.IO
{
    /// <summary>
    /// Path members that .NET Framework lacks, with the meaning that .NET Core gives them.
    /// </summary>
    public static class PathPolyfills
    {
        static readonly char[] s_Separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

        /// <summary>
        /// Removes one trailing separator, unless the path is a root.
        /// </summary>
        public static string TrimEndingDirectorySeparator(string path)
        {
            if (string.IsNullOrEmpty(path) || !s_Separators.Contains(path[path.Length - 1]) || Path.GetPathRoot(path).Length == path.Length)
                return path;
            return path.Substring(0, path.Length - 1);
        }

        /// <summary>
        /// Gives the path relative to a folder; a path on another root is given in full.
        /// </summary>
        public static string GetRelativePath(string relativeTo, string path)
        {
            if (relativeTo is null)
                throw new ArgumentNullException(nameof(relativeTo));
            if (path is null)
                throw new ArgumentNullException(nameof(path));
            if (relativeTo.Length == 0)
                throw new ArgumentException("The value cannot be an empty string.", nameof(relativeTo));
            if (path.Length == 0)
                throw new ArgumentException("The value cannot be an empty string.", nameof(path));

            relativeTo = Path.GetFullPath(relativeTo);
            path = Path.GetFullPath(path);
            if (!string.Equals(Path.GetPathRoot(relativeTo), Path.GetPathRoot(path), FileSystem.PathComparison))
                return path;

            var from = relativeTo.Split(s_Separators, StringSplitOptions.RemoveEmptyEntries);
            var to = path.Split(s_Separators, StringSplitOptions.RemoveEmptyEntries);
            int common = 0;
            while (common < from.Length && common < to.Length && string.Equals(from[common], to[common], FileSystem.PathComparison))
                common++;

            var result = string.Join(Path.DirectorySeparatorChar.ToString(), Enumerable.Repeat("..", from.Length - common).Concat(to.Skip(common)));
            if (result.Length == 0)
                return ".";
            if (s_Separators.Contains(path[path.Length - 1]))
                result += Path.DirectorySeparatorChar;
            return result;
        }
    }
}
