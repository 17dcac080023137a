/// <summary>
/// Carries a fixed priority of 15 and index 0, with no behavior of its own.
/// </summary>
sealed class EntryDescriptor : EntryBase
{
    public EntryDescriptor(PlatformKind platform)
        : base(platform)
    {
    }

    public override int Priority => 15;

    public override int Index => 0;
}
