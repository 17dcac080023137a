/// <summary>
/// No named members; default(WriterOptions) is 0, which has no name.
/// </summary>
internal enum WriterOptions
{
}
