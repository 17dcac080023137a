using System.Collections.Generic;

/// <summary>
/// The declarations a dependency walk goes through, with the options the scope was made with.
/// </summary>
internal sealed class Scope
{
	private readonly List<Declaration> declarations;

	private readonly LookupOptions options;

	public Scope(List<Declaration> declarations, LookupOptions options)
	{
		this.declarations = declarations;
		this.options = options;
	}

	public List<Declaration> GetDeclarations()
	{
		return this.declarations;
	}

	public LookupOptions GetOptions()
	{
		return this.options;
	}
}
