/// <summary>
/// What a declaration resolves to: a named entry of the context a walk runs in.
/// </summary>
internal sealed class Dependency
{
	public Dependency(string name)
	{
		this.Name = name;
	}

	public string Name { get; }
}
