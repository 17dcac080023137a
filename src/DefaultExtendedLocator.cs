class DefaultExtendedLocator : ExtendedLocator
{
    public DefaultExtendedLocator(PlatformKind platform)
        : base(platform)
    {
    }

    /// <summary>
    /// Fixed values: every instance reports MajorVersion 12 and MinorVersion 0.
    /// </summary>
    public override int MajorVersion => 12;

    public override int MinorVersion => 0;
}
