/*
 * Lazily yields each subkey of a registry key, opened writable, as the caller iterates.
 */
using Microsoft.Win32;
using System.Collections.Generic;

static class EnumerationSources
{
    public static IEnumerable<RegistryKey> EnumerateSubkeys(RegistryKey registryKey)
    {
        foreach (string name in registryKey.GetSubKeyNames())
            yield return registryKey.OpenSubKey(name, true);
    }
}
