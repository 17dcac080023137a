using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// Opens the registry's root keys.
    /// </summary>
    static class RegistryStorage
    {
        /// <summary>
        /// Opens the root keys of the given kind, every registry view of them; the caller disposes each.
        /// </summary>
        public static IEnumerable<RegistryKey> GetSpecialSystemRootKeys(RegistryRootKeyKinds kinds)
        {
            if (kinds != RegistryRootKeyKinds.Machine)
                yield break;

            if (Environment.Is64BitOperatingSystem)
            {
                yield return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                yield return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            else
            {
                yield return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
            }
        }
    }
}
