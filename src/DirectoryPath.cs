/// <summary>
/// Keeps the path with its trailing separator trimmed, so "C:\a\" and "C:\a" are stored alike.
/// </summary>
readonly struct DirectoryPath
{
    public DirectoryPath(string path)
    {
        m_Path = Talrono.FX.IO.PathPolyfills.TrimEndingDirectorySeparator(path);
    }

    public string GetTrimmedPath()
    {
        var @this = this;
        var result = @this.m_Path;
        return result;
    }

    public string CombineWith(string path)
    {
        var @this = this;
        var text = @this.GetTrimmedPath();
        var path2 = path;
        var result = PathHelper.ResolveDirectory(text, path2);
        return result;
    }

    private readonly string m_Path;
}
