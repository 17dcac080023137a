/// <summary>
/// An internal enumeration that declares no members at all.
/// </summary>
internal enum WriterOptions
{
}
