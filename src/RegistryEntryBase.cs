/// <summary>
/// Locator of the Standard kind: path suffix "Confuser9.0".
/// </summary>
class RegistryEntryBase : InstallationLocator
{
    public RegistryEntryBase(PlatformKind platform)
        : base(platform)
    {
    }

    public override int MajorVersion => 9;

    public override int MinorVersion => 0;
}
