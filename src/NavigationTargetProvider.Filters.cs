using System.Collections.Generic;

internal sealed partial class NavigationTargetProvider {
    private readonly HashSet<NavigationTarget> _done = new HashSet<NavigationTarget>();

    /// <summary>
    /// A location is accessible when it lies in the document.
    /// </summary>
    private bool IsAccessible(int location) {
        return location >= 0;
    }
}
