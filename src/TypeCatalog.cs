using System.Globalization;

internal static class TypeCatalog
{
	/// <summary>
	/// Type names don't depend on the user's culture, so each conversion uses the invariant one.
	/// </summary>
	public static CultureInfo GetCulture()
	{
		return CultureInfo.InvariantCulture;
	}
}
