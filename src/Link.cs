/// <summary>
/// An empty internal class with no members or behaviour of its own.
/// </summary>
internal class Link
{
}
