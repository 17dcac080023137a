using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Finds the configuration files of a scope.
/// </summary>
static class ConfigFileLocator
{
    const string FileName = "DeveloperTools.config";

    /// <summary>
    /// The files of the scope that exist: <see cref="FileName"/> in the user's application-data
    /// folder, then in the machine's.
    /// </summary>
    public static IEnumerable<string> EnumerateConfigFiles(ConfigFileScope scope)
    {
        foreach (var folder in new[] { Environment.SpecialFolder.ApplicationData, Environment.SpecialFolder.CommonApplicationData })
        {
            string path = Path.Combine(Environment.GetFolderPath(folder), FileName);
            if (File.Exists(path))
                yield return path;
        }
    }
}
