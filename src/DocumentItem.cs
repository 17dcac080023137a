/// <summary>
/// An item of a document: its syntax kind and the symbol it declares, if any.
/// </summary>
internal sealed class DocumentItem {
    private readonly SyntaxKind _kind;
    private readonly SymbolBase _symbol;

    public DocumentItem(SyntaxKind kind, SymbolBase symbol) {
        _kind = kind;
        _symbol = symbol;
    }

    public SyntaxKind GetKind() {
        return _kind;
    }

    public SymbolBase GetSymbol() {
        return _symbol;
    }
}
