/// <summary>
/// A sealed internal class that declares no members and holds no state.
/// </summary>
internal sealed class NamespaceScope
{
}
