/// <summary>
/// Holds no state, so two instances are equal only by reference.
/// </summary>
internal sealed class ReaderNode
{
}
