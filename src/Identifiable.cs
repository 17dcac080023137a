/// <summary>
/// An empty internal class that declares no members and holds no state.
/// </summary>
internal class Identifiable
{
}
