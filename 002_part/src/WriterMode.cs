/// <summary>
/// none is 0 and the only member, so default(WriterMode) is none.
/// </summary>
internal enum WriterMode
{
	none,
}
