/*
 * Builds a MEF container over the assembly's catalog the way a host would. It resolves the
 * provider both as NavigationTargetProvider and through ITargetProvider. It then checks which
 * items of a document come out of Enumerate and that a context with no document yields nothing.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Xunit;

public class NavigationTargetProviderTests
{
    [Fact]
    public void HostCompositionEnumeratesInjectorsAtAccessibleLocations()
    {
        // The host's part: a container over the assembly's catalog hands out the provider.
        using (var container = new CompositionContainer(new AssemblyCatalog(typeof(ITargetProvider).Assembly)))
        {
            Assert.NotNull(container.GetExportedValue<NavigationTargetProvider>());
            var provider = container.GetExportedValue<ITargetProvider>();
            var document = new Document(new List<DocumentItem>
            {
                new DocumentItem(SyntaxKind.KeywordInjector, new NamedSymbol("one", 0)),
                new DocumentItem(SyntaxKind.Identifier, new NamedSymbol("ident", 5)),
                new DocumentItem(SyntaxKind.KeywordPrivateInjector, new NamedSymbol("hidden", -1)),
                new DocumentItem(SyntaxKind.KeywordInternalInjector, null),
                new DocumentItem(SyntaxKind.KeywordPublicExportedInjector, new NamedSymbol("two", 9)),
            });

            // Of the five items only "one" and "two" come out. The identifier, the private
            // injector whose symbol sits at -1 and the internal injector with no symbol are all
            // left out.
            Assert.Equal(new[] { "one", "two" }, provider.Enumerate(new NavigationContext(document)).Select(t => t.Name));
            Assert.Empty(provider.Enumerate(new NavigationContext(null)));
        }
    }
}
