/*
 * Checks that DependencyWalker.Walk yields, in scope order, only the declarations whose names
 * resolve in the given dictionary. It also checks that one result gives the same items on a second
 * enumeration, that an empty scope yields nothing, and that an enumerator stops once disposed.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DependencyWalkerTests
{
    /// <summary>
    /// Only "a" and "c" resolve, so a scope of a, b, c shows "b" being skipped.
    /// </summary>
    static readonly Dictionary<string, Dependency> Context = new Dictionary<string, Dependency>
    {
        ["a"] = new Dependency("a"),
        ["c"] = new Dependency("c"),
    };

    static Scope MakeScope(params string[] names) =>
        new Scope(names.Select(n => new Declaration(n)).ToList(), LookupOptions.None);

    [Fact]
    public void WalkSkipsUnresolvedAndCanBeEnumeratedTwice()
    {
        var walk = new DependencyWalker().Walk(MakeScope("a", "b", "c"), Context, LookupOptions.None);

        Assert.Equal(new[] { "a", "c" }, walk.Select(d => d.Name));
        // The second pass must start over and give a, c again, not continue from the end of the
        // first.
        Assert.Equal(new[] { "a", "c" }, walk.Select(d => d.Name));
    }

    [Fact]
    public void EmptyScopeYieldsNothingAndACutWalkStops()
    {
        var walker = new DependencyWalker();
        Assert.Empty(walker.Walk(MakeScope(), Context, LookupOptions.None));

        var e = walker.Walk(MakeScope("a", "c"), Context, LookupOptions.None).GetEnumerator();
        Assert.True(e.MoveNext());
        e.Dispose();
        // "c" is still left, yet MoveNext returns false because the enumerator was disposed.
        Assert.False(e.MoveNext());
    }
}
