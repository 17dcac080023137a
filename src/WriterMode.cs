/// <summary>
/// Writer mode enumeration; its only member is the lower-case none.
/// </summary>
internal enum WriterMode
{
	none,
}
