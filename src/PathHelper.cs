/*
 * Turns a base path plus an optional relative part into one absolute path.
 */
using System.IO;

static class PathHelper
{
    public static string ResolveDirectory(string path1, string path2)
    {
        string result = Path.GetFullPath(Path.Combine(path1, path2 ?? string.Empty));
        // A null second part marks the base as a directory, so a separator is appended: base C:\a
        // gives C:\a\.
        if (path2 == null)
            result += Path.DirectorySeparatorChar.ToString();
        return result;
    }
}
