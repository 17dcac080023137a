/// <summary>
/// Stores two state values per slot, each with its own Link.
/// </summary>
internal struct PairBuffer<TState>
{
	private struct PairSlot
	{
		public TState First;

		public TState Second;

		public Link FirstLink;

		public Link SecondLink;
	}
}
