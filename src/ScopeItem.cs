/// <summary>
/// One scope of a writer, with the value that it holds.
/// </summary>
internal sealed class ScopeItem
{
	public object Value { get; private set; }
	
	public void SetValue(object value)
	{
		Value = value;
	}
}
