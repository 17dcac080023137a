class DefaultExtendedLocator : ExtendedLocator
{
    public DefaultExtendedLocator(PlatformKind platform)
        : base(platform)
    {
    }

    /// <summary>
    /// Fixed values: every instance reports Priority 12 and Index 0.
    /// </summary>
    public override int Priority => 12;

    public override int Index => 0;
}
