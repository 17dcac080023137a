/// <summary>
/// Locator of the Community kind: path suffix "Confuser14.0".
/// </summary>
class EntryBase : DefaultExtendedLocator
{
    public EntryBase(PlatformKind platform)
        : base(platform)
    {
    }

    public override int MajorVersion => 14;

    public override int MinorVersion => 0;
}
