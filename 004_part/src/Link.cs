/// <summary>
/// Holds no state and is not sealed, so it can serve as a base.
/// </summary>
internal class Link
{
}
