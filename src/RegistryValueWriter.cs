/*
 * Writes and removes subkeys under one fixed user-session key reached through the given
 * RegistryPath. Each call opens that key writable and disposes it when done.
 */
#nullable enable

using System;
using Microsoft.Win32;

sealed class RegistryValueWriter
{
    readonly RegistryPath _registryPath;

    internal RegistryValueWriter(RegistryPath registryPath)
    {
        _registryPath = registryPath;
    }

    RegistryKey OpenUserSessionRegistryKey()
    {
        const bool writable = true;

        return _registryPath.OpenKey(@"SOFTWARE\Albetor\Eazfuscator_NET_Deployment_Installer\1.0\UserSession", writable)!;
    }

    public void WriteDefaultValue(string name, string value)
    {
        using var key = OpenUserSessionRegistryKey();
        using var subkey = key.CreateSubKey(name);
        // A null name sets the subkey's unnamed default value.
        subkey.SetValue(null, value);
    }

    public bool TryDeleteKey(string name)
    {
        using var key = OpenUserSessionRegistryKey();
        try
        {
            // A subkey that has subkeys of its own makes DeleteSubKey throw
            // InvalidOperationException, which is not caught here.
            key.DeleteSubKey(name);
            return true;
        }
        catch (ArgumentException)
        {
            // The requested registry subkey is not there. 
            return false;
        }
    }
}
