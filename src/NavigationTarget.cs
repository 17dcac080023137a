/// <summary>
/// A place to navigate to: a symbol's name and its location in the document.
/// </summary>
internal sealed class NavigationTarget {
    public NavigationTarget(string name, int location) {
        Name = name;
        Location = location;
    }

    public string Name { get; }

    public int Location { get; }
}
