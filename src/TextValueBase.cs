internal abstract partial class TextValueBase
{
	private string value;
	protected string prefix;
	protected string label;
	
	public abstract string GetTypeName();
	
	/// <summary>
	/// Starts with an empty value rather than null.
	/// </summary>
	protected TextValueBase() : this(string.Empty)
	{
	}
	public TextValueBase(string text)
	{
		this.SetValue(text);
	}
	public TextValueBase(string prefix, string text)
	{
		this.SetValue(text);
		// A null prefix is stored as empty, while the one-argument constructors leave the prefix
		// null.
		this.prefix = prefix ?? string.Empty;
	}
	protected void SetValue(string text)
	{
		this.value = text;
	}
}
