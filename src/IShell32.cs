/// <summary>
/// The Windows shell library.
/// </summary>
interface IShell32
{
}
