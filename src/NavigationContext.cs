/// <summary>
/// What navigation runs on; available when it has a document.
/// </summary>
internal sealed class NavigationContext {
    private readonly Document _document;

    public NavigationContext(Document document) {
        _document = document;
    }

    public bool IsAvailable() {
        return _document != null;
    }

    public Document GetDocument() {
        return _document;
    }
}
