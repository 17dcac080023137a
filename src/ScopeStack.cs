using System.Collections.Generic;

/// <summary>
/// A stack of scopes whose top is the scope in force.
/// </summary>
internal sealed class ScopeStack<T> : Stack<T>
{
	public T GetTop()
	{
		return Peek();
	}
}
