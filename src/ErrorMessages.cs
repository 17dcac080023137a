internal static class ErrorMessages
{
	/// <summary>
	/// A hidden message with no id: like StringTable's stand-in, it gives an opaque token, never the text.
	/// </summary>
	public static string auj()
	{
		return nameof(auj);
	}
}
