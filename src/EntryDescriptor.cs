/// <summary>
/// Carries a fixed major version of 15 and minor version 0, with no behavior of its own.
/// </summary>
sealed class EntryDescriptor : EntryBase
{
    public EntryDescriptor(PlatformKind platform)
        : base(platform)
    {
    }

    public override int MajorVersion => 15;

    public override int MinorVersion => 0;
}
