/// <summary>
/// What InstallationDetector reads from the locator it picks for an installation kind.
/// </summary>
internal interface Locator
{
    string InstallRoot { get; }

    int MajorVersion { get; }

    int MinorVersion { get; }

    string OriginalExecutableName { get; }
}
