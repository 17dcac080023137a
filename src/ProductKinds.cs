/// <summary>
/// Selects products to list; All is the only value, used with GetProducts.
/// </summary>
enum ProductKinds
{
    All
}
