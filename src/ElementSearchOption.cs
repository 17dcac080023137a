/// <summary>
/// How far an element search reaches.
/// </summary>
enum ElementSearchOption
{
    /// <summary>
    /// Only the children of the root element.
    /// </summary>
    None,
}
