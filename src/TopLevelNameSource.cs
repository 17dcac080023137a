/// <summary>
/// Names no key of its own, so the configuration sits at the top of the registry root.
/// </summary>
internal class TopLevelNameSource : BaseNameProvider
{
    public string DisplayName => string.Empty;

    public sealed class InstanceHolder
    {
        public static readonly TopLevelNameSource Instance = new TopLevelNameSource();
    }
}
