/// <summary>
/// A symbol with a name, which can be navigated to.
/// </summary>
internal sealed class NamedSymbol : SymbolBase {
    public NamedSymbol(string name, int location) : base(location) {
        Name = name;
    }

    public string Name { get; }

    /// <summary>
    /// The symbol's target; null when it has no name.
    /// </summary>
    public NavigationTarget GetTarget() {
        return string.IsNullOrEmpty(Name) ? null : new NavigationTarget(Name, Location);
    }
}
