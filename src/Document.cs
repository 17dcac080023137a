using System.Collections.Generic;

/// <summary>
/// A parsed document: its items in order.
/// </summary>
internal sealed class Document {
    private readonly List<DocumentItem> _items;

    public Document(List<DocumentItem> items) {
        _items = items;
    }

    public IEnumerable<DocumentItem> GetItems() {
        return _items;
    }
}
