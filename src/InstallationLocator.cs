/*
 * Builds registry root paths and process identity for a product edition from a platform kind.
 * InstallRoot and ResolveRoot assemble the same prefix, edition name and "ConfuserMajor.Minor"
 * suffix; they differ in the bitness marker and an optional leading number segment, and both throw
 * when the platform has no edition name. OriginalExecutableName and the version properties feed
 * the detector's process check. ExtendedLocator, built on CurrentUserEntry, raises the version to
 * 11.0, adds the Enterprise and Ultimate editions, and defers other platforms to its base.
 */
using System;
using System.Text;

/// <summary>
/// Builds the registry subkey path for one edition from process bitness, the edition name, and the
/// virtual MajorVersion and MinorVersion.
/// </summary>
internal class InstallationLocator : Locator
{
    public InstallationLocator(PlatformKind platform)
    {
        m_Platform = platform;
    }

    public PlatformKind GetPlatform() => m_Platform;

    public virtual string InstallRoot
    {
        // Recomputed on every read, so an override of GetEditionName or of the version properties
        // shows up here.
        get
        {
            var sb = new StringBuilder("Talrono.");
            // In a 64-bit process "64" goes straight after "Talrono.", giving
            // "Talrono.64Eazfuscator.NET.Community\Confuser8.0" instead of
            // "Talrono.Eazfuscator.NET.Community\Confuser8.0".
            if (IntPtr.Size >= 8)
                sb.Append("64");
            sb.Append("Eazfuscator.NET.");
            var editionName = GetEditionName();
            // Platforms without an edition name stop here with NotSupportedException rather than
            // producing a path with an empty edition.
            if (string.IsNullOrEmpty(editionName))
                throw new NotSupportedException(StringTable.GetString(-1652478233));
            sb.Append(editionName);
            sb.Append('\\');
            sb.AppendFormat("Confuser{0}.{1}", MajorVersion, MinorVersion);
            return sb.ToString();
        }
    }

    public virtual string ResolveRoot(string number, PathKind kind)
    {
        // Only PathKind.Default yields a path, and any other kind returns null. Unlike
        // InstallRoot, this path never gets the 64 marker.
        if (kind == PathKind.Default)
        {
            var sb = new StringBuilder();
            // With number "7" the path gains a leading segment made of the prefix, "7" and a
            // backslash. A null number omits that segment, while an empty string still adds it.
            if (number != null)
                sb.Append("Talrono.").Append(number).Append('\\');
            sb.Append("Talrono.");
            sb.Append("Eazfuscator.NET.");
            var editionName = GetEditionName();
            if (string.IsNullOrEmpty(editionName))
                throw new NotSupportedException(StringTable.GetString(-1652478233));
            sb.Append(editionName);
            sb.Append('\\');
            sb.AppendFormat("Confuser{0}.{1}", MajorVersion, MinorVersion);
            return sb.ToString();
        }
        else
            return null;
    }

    protected virtual string GetEditionName()
    {
        // Cloud, Professional, Community and MarkItZero have names here, and any other platform
        // gets null.
        switch (m_Platform)
        {
            case PlatformKind.Cloud:
                return "Cloud";
            case PlatformKind.Professional:
                return "Professional";
            case PlatformKind.Community:
                return "Community";
            case PlatformKind.MarkItZero:
                return "MarkItZero";
            default:
                return null;
        }
    }

    /// <summary>
    /// The version forms the "ConfuserMajor.Minor" suffix and must equal a running process's product
    /// major and minor version to count as a match.
    /// </summary>
    public virtual int MajorVersion => 8;

    public virtual int MinorVersion => 0;

    public virtual string OriginalExecutableName
    {
        get
        {
            // Cloud and any unlisted platform share the default executable name.
            switch (m_Platform)
            {
                case PlatformKind.Professional:
                    return StringTable.GetString(-1652479654);
                case PlatformKind.Community:
                    return StringTable.GetString(-1652479670);
                case PlatformKind.MarkItZero:
                    return "MarkItZero";
                default:
                    return StringTable.GetString(-1652479558);
            }
        }
    }

    public virtual void FixInstallationDirectory()
    {
    }

    private PlatformKind m_Platform;
}

internal class ExtendedLocator : CurrentUserEntry
{
    public ExtendedLocator(PlatformKind platform)
        : base(platform)
    {
    }

    /// <summary>
    /// With these overrides, a running process must report product version 11.0 to match.
    /// </summary>
    public override int MajorVersion => 11;

    public override int MinorVersion => 0;

    protected override string GetEditionName()
    {
        switch (GetPlatform())
        {
            case PlatformKind.Enterprise:
                return StringTable.GetString(-1652478274);
            case PlatformKind.Ultimate:
                return StringTable.GetString(-1652478290);
            default:
                return base.GetEditionName();
        }
    }

    public override string OriginalExecutableName
    {
        get
        {
            switch (GetPlatform())
            {
                case PlatformKind.Enterprise:
                    return StringTable.GetString(-1652478274);
                case PlatformKind.Ultimate:
                    return StringTable.GetString(-1652478290);
                default:
                    return base.OriginalExecutableName;
            }
        }
    }
}
