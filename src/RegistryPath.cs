using Microsoft.Win32;
using System;
using System.Text;

/// <summary>
/// Provides access to Eazfuscator.NET registry configuration.
/// </summary>
sealed class RegistryPath
{
    readonly HiveKind m_TargetConfiguration;


    readonly BaseNameProvider m_RegistryView;

    readonly string m_RegistryRoot;

    public RegistryPath(HiveKind targetConfiguration)
    {
        m_TargetConfiguration = targetConfiguration;

        // Each install scope maps to one shared name source. Any other HiveKind value throws, so a
        // new scope needs its own case here.
        m_RegistryView = (m_TargetConfiguration switch
        {
            HiveKind.Local => ProductNameSource.InstanceHolder.Instance,
            HiveKind.LocalMachineCommon => DefaultProductNameSource.InstanceHolder.Instance,
            HiveKind.LocalMachineTopLevel => TopLevelNameSource.ClassHives.Instance,
            _ => throw new NotImplementedException(StringTable.GetString(-1652479587))
        });

        var sb = new StringBuilder(StringTable.GetString(-1652479497));

        // IntPtr.Size is 8 only in a 64-bit process, so the path gets the extra segment only then
        // and differs between 32-bit and 64-bit runs.
        if (IntPtr.Size == 8)
            sb.Append(StringTable.GetString(-1652479520));

        sb.Append('\\');
        sb.Append(m_RegistryView.DisplayName);

        m_RegistryRoot = sb.ToString();
    }

    internal BaseNameProvider GetRoot() => m_RegistryView;

    internal string GetPath() => m_RegistryRoot;

    /// <summary>
    /// Works under HKEY_LOCAL_MACHINE. A null subKeyName addresses the root path itself. With
    /// create false the key opens writable and must already exist. A null result throws instead of
    /// being returned, and the caller must dispose the key.
    /// </summary>
    internal Microsoft.Win32.RegistryKey OpenKey(string subKeyName, bool create)
    {
        string key = GetPath();
        if (subKeyName != null)
            key = key + StringTable.GetString(-1652479531) + subKeyName;

        RegistryKey subKey;

        if (create)
            subKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key);
        else
            subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, true);

        if (subKey == null)
            throw new Exception(string.Format(StringTable.GetString(-1652478206), key));

        return subKey;
    }



    RegistryValueWriter m_DeploymentConfigurationEntries;

    /// <summary>
    /// Created on first call and reused afterwards. Nothing here guards against two threads
    /// creating it at once.
    /// </summary>
    public RegistryValueWriter GetCache()
    {
        if (m_DeploymentConfigurationEntries == null)
            m_DeploymentConfigurationEntries = new RegistryValueWriter(this);

        return m_DeploymentConfigurationEntries;
    }
}
