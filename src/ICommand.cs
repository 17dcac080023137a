#nullable enable

/// <summary>
/// An executable that is located under a root folder.
/// </summary>
interface ICommand
{
    string RelativePath { get; }

    string GetExecutableFixedPath(string? value);
}
