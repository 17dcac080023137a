/// <summary>
/// A named declaration of a scope, resolved by name when the scope is walked.
/// </summary>
internal sealed class Declaration
{
	public Declaration(string name)
	{
		this.Name = name;
	}

	public string Name { get; }
}
