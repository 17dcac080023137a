/// <summary>
/// Tells whether a reader keeps whitespace as it is.
/// </summary>
internal sealed class WhitespaceHandler
{
	private bool preserve;
	
	public void SetPreserve(bool preserve)
	{
		this.preserve = preserve;
	}
}
