/// <summary>
/// All is 0 and the only member; the catalog returns 41 products for it.
/// </summary>
enum ProductKinds
{
    All
}
