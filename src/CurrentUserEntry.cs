using Microsoft.Win32;
using System;

/// <summary>
/// Per-user entry with major version 10. On the standalone platform it substitutes a fixed product name.
/// </summary>
class CurrentUserEntry : RegistryEntryBase
{
    public CurrentUserEntry(PlatformKind platform)
        : base(platform)
    {
    }

    public override int MajorVersion => 10;

    public override int MinorVersion => 0;

    /// <summary>
    /// Keep this in step with OriginalExecutableName below. Both must return the same fixed name on the
    /// standalone platform.
    /// </summary>
    protected override string GetEditionName()
    {
        if (GetPlatform() == PlatformKind.Standalone)
            return StringTable.GetString(-1652478427);

        return base.GetEditionName();
    }

    public override string OriginalExecutableName
    {
        get
        {
            if (GetPlatform() == PlatformKind.Standalone)
                return StringTable.GetString(-1652478427);

            return base.OriginalExecutableName;
        }
    }

    /// <summary>
    /// A file lookup resolves as a directory and then appends a fixed suffix. A null result from
    /// the base passes through without the suffix.
    /// </summary>
    public override string ResolveRoot(string name, PathKind kind)
    {
        if (kind == PathKind.File)
        {
            string path = base.ResolveRoot(name, PathKind.Directory);
            if (path != null)
                path += StringTable.GetString(-1652478444);

            return path;
        }

        return base.ResolveRoot(name, kind);
    }

    /// <summary>
    /// Removes registry entries of the tool
    /// </summary>
    public override void FixInstallationDirectory()
    {
        base.FixInstallationDirectory();

        if (GetPlatform() == PlatformKind.InstallSystem)
        {
            // MajorVersion is 10 in this class, so this branch is skipped only by a subclass that
            // overrides MajorVersion.
            if (MajorVersion == 10)
            {
                // Best effort. A missing key is skipped, and any failure, including DeleteValue on
                // an absent value, is swallowed so uninstall continues.
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StringTable.GetString(-1652478458), true))
                        if (key != null)
                            key.DeleteValue(StringTable.GetString(-1652478386));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
