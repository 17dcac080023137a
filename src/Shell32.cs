/// <summary>
/// Wraps the Windows shell library of the given file name.
/// </summary>
sealed class Shell32 : IShell32
{
    public Shell32(string libraryName)
    {
        m_LibraryName = libraryName;
    }

    readonly string m_LibraryName;
}
