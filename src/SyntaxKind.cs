/// <summary>
/// Token kinds: none, identifier, and five injector keywords differing by visibility.
/// </summary>
internal enum SyntaxKind {
    None,
    Identifier,
    KeywordInjector,
    KeywordExportedInjector,
    KeywordPublicExportedInjector,
    KeywordInternalInjector,
    KeywordPrivateInjector
}
