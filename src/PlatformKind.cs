/// <summary>
/// The edition. InstallationDetector.IsPlatformKnown relies on the order: the named editions
/// stand at or after Community.
/// </summary>
enum PlatformKind
{
    Standalone,
    InstallSystem,
    Community,
    Cloud,
    Professional,
    MarkItZero,
    Enterprise,
    Ultimate
}
