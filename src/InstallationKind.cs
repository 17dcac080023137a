/// <summary>
/// The version; InstallationDetector picks one locator for each.
/// </summary>
enum InstallationKind
{
    Advanced,
    Standard,
    Trial,
    Cloud,
    Professional,
    Community,
    MarkItZero
}
