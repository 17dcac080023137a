/*
 * Accepts strict subtypes of ExpectedType, e.g. MemoryStream for Stream, but not Stream.
 */
using System;

internal struct TypeFilter<T> where T : class
{
	private sealed class TypeMatcher
	{
		internal bool Matches(Type type)
		{
			return type != this.ExpectedType && this.ExpectedType.IsAssignableFrom(type);
		}

		public Type ExpectedType;
	}
}
