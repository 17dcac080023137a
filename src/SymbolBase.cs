/// <summary>
/// A symbol of a document; its location is an offset into the document, negative when the
/// symbol has no place in it.
/// </summary>
internal abstract class SymbolBase {
    protected SymbolBase(int location) {
        Location = location;
    }

    public int Location { get; }
}
