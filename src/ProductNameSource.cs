/// <summary>
/// Exposes a display name from the string table, with one shared instance held in a nested class.
/// </summary>
internal class ProductNameSource : BaseNameProvider
{
    public string DisplayName => StringTable.GetString(-1652479539);

    public sealed class InstanceHolder
    {
        public static readonly ProductNameSource Instance = new ProductNameSource();
    }
}
