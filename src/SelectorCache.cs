/*
 * Selectors exposes one shared instance whose methods split a (string, Binding) pair into its name
 * and its binding; static delegate fields hold selectors for those roles and for ranking T.
 */
using System;

internal sealed class SelectorCache<T> where T : Identifiable
{
	[Serializable]
	private sealed class Selectors
	{
		internal string GetName(ValueTuple<string, Binding> entry)
		{
			return entry.Item1;
		}

		internal Binding GetValue(ValueTuple<string, Binding> entry)
		{
			return entry.Item2;
		}

		public static readonly Selectors Instance = new Selectors();

		public static Func<T, int> RankSelector;

		public static Func<ValueTuple<string, Binding>, string> NameSelector;

		public static Func<ValueTuple<string, Binding>, Binding> ValueSelector;
	}
}
