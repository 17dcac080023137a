/*
 * Opens or creates a registry key from a full path that starts with HKEY_USERS\ or
 * HKEY_CURRENT_USER\. The prefix picks the root hive, and the rest is used as the subkey path. Any
 * other start, including other hives, makes both public methods return null.
 */
#nullable enable

using System;
using Microsoft.Win32;

static class RegistryKeyOpener
{
    /// <summary>
    /// The matched prefix is cut from the caller's string through ref. The match is case-sensitive.
    /// </summary>
    static RegistryKey? ParseLocatorString(ref string locator)
    {
        const string UsersPrefix = @"HKEY_USERS\";
        const string CurrentUserPrefix = @"HKEY_CURRENT_USER\";

        if (locator.StartsWith(UsersPrefix, StringComparison.Ordinal))
        {
            locator = locator.Substring(UsersPrefix.Length);
            return Registry.Users;
        }
        else if (locator.StartsWith(CurrentUserPrefix, StringComparison.Ordinal))
        {
            locator = locator.Substring(CurrentUserPrefix.Length);
            return Registry.CurrentUser;
        }
        else
        {
            return null;
        }
    }

    public static RegistryKey? OpenKey(string locator, bool writable)
    {
        var root = ParseLocatorString(ref locator);
        if (root is null)
            return null;

        return root.OpenSubKey(locator, writable);
    }

    public static RegistryKey? CreateKey(string locator)
    {
        var root = ParseLocatorString(ref locator);
        if (root is null)
            return null;

        return root.CreateSubKey(locator);
    }
}
