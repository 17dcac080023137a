using System.Collections.Generic;

/// <summary>
/// Hands out the navigation targets of a context's document.
/// </summary>
internal interface ITargetProvider {
    IEnumerable<NavigationTarget> Enumerate(NavigationContext context);
}
