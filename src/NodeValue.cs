using System.Collections.Generic;
using System.Xaml;

/// <summary>
/// The members that an object has been given so far; each may be given once.
/// </summary>
internal sealed class NodeValue : HashSet<XamlMember>
{
}
