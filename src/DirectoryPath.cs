/// <summary>
/// Wraps a directory path normalized once at construction and resolves other paths against it
/// through PathHelper.
/// </summary>
readonly struct DirectoryPath
{
    public DirectoryPath(string path)
    {
        m_Path = Talrono.FX.IO.PathPolyfills.TrimEndingDirectorySeparator(path);
    }

    public string GetTrimmedPath() => m_Path;

    public string CombineWith(string path) => PathHelper.ResolveDirectory(GetTrimmedPath(), path);

    private readonly string m_Path;
}
