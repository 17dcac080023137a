using System.Collections.Generic;
using System.ComponentModel.Composition;

[Export]
[Export(typeof(ITargetProvider))]
internal sealed partial class NavigationTargetProvider : ITargetProvider {
    /// <summary>
    /// Yields lazily, so nothing runs until the caller iterates; the availability check and
    /// document walk happen per enumeration, not at call time.
    /// </summary>
    IEnumerable<NavigationTarget> ITargetProvider.Enumerate(NavigationContext context) {
        if (!context.IsAvailable())
            yield break;

        foreach (var member in context.GetDocument().GetItems()) {
            var symbol = member.GetSymbol() as NamedSymbol;
            if (symbol != null) {
                var kind = member.GetKind();
                // Only the five injector keyword kinds qualify, and the symbol's location must
                // pass IsAccessible.
                if ((kind == SyntaxKind.KeywordInjector || kind == SyntaxKind.KeywordExportedInjector || kind == SyntaxKind.KeywordPublicExportedInjector || kind == SyntaxKind.KeywordInternalInjector || kind == SyntaxKind.KeywordPrivateInjector) && IsAccessible(symbol.Location)) {
                    var target = symbol.GetTarget();
                    // A null target or one already in _done is skipped; _done is only read here,
                    // never added to.
                    if (target != null && !_done.Contains(target)) {
                        yield return target;
                    }
                }
            }
        }
    }
}
