/*
 * Matches only types strictly assignable to ExpectedType; the exact type itself is rejected.
 */
using System;

internal struct AssignableTypeFilter<T> where T : class
{
	private sealed class AssignableTypeMatcher
	{
		internal bool Matches(Type type)
		{
			return type != this.ExpectedType && this.ExpectedType.IsAssignableFrom(type);
		}

		public Type ExpectedType;
	}
}
