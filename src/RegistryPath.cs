/*
 * Builds a registry root path from a hive kind and the display name of the name source chosen for
 * that kind, then opens or creates keys beneath it. The constructor fixes the name source and root
 * string. OpenKey always works under LocalMachine, whatever the hive kind. GetValueWriter hands
 * out one writer tied to this instance.
 */
using Microsoft.Win32;
using System;
using System.Text;

/// <summary>
/// Provides access to Eazfuscator.NET registry configuration.
/// </summary>
sealed class RegistryPath
{
    readonly HiveKind m_Hive;

    readonly BaseNameProvider m_NameSource;

    readonly string m_RegistryRoot;

    public RegistryPath(HiveKind hive)
    {
        m_Hive = hive;

        // Unknown hive kinds throw here, so every constructed instance has a name source.
        m_NameSource = m_Hive switch
        {
            HiveKind.Local => ProductNameSource.InstanceHolder.Instance,
            HiveKind.LocalMachineCommon => DefaultProductNameSource.InstanceHolder.Instance,
            HiveKind.LocalMachineTopLevel => TopLevelNameSource.InstanceHolder.Instance,
            _ => throw new NotImplementedException(StringTable.GetString(-1652479587))
        };

        var sb = new StringBuilder(StringTable.GetString(-1652479497));

        // An 8-byte pointer means a 64-bit process, which gets an extra segment before the name.
        if (IntPtr.Size == 8)
            sb.Append(StringTable.GetString(-1652479520));

        sb.Append('\\');
        sb.Append(m_NameSource.DisplayName);

        m_RegistryRoot = sb.ToString();
    }

    internal BaseNameProvider GetNameSource() => m_NameSource;

    internal string GetPath() => m_RegistryRoot;

    internal RegistryKey OpenKey(string subKeyName, bool create)
    {
        string key = GetPath();
        if (subKeyName != null)
            key = key + StringTable.GetString(-1652479531) + subKeyName;

        RegistryKey subKey;

        // Both branches give a writable key. A null result becomes an exception naming the full
        // path, so callers never receive null.
        if (create)
            subKey = Registry.LocalMachine.CreateSubKey(key);
        else
            subKey = Registry.LocalMachine.OpenSubKey(key, true);

        if (subKey == null)
            throw new Exception(string.Format(StringTable.GetString(-1652478206), key));

        return subKey;
    }

    RegistryValueWriter m_ValueWriter;

    public RegistryValueWriter GetValueWriter()
    {
        // The writer is created on the first call and the same one is returned afterwards.
        if (m_ValueWriter == null)
            m_ValueWriter = new RegistryValueWriter(this);

        return m_ValueWriter;
    }
}
