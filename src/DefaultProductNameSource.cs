/// <summary>
/// Exposes one shared instance through the nested holder's static readonly field.
/// </summary>
class DefaultProductNameSource : ProductNameSource
{
    public sealed class InstanceHolder
    {
        public static readonly DefaultProductNameSource Instance = new DefaultProductNameSource();
    }
}
