/// <summary>
/// Chooses the kind of path a lookup resolves: default, file or directory.
/// </summary>
enum PathKind
{
    Default,
    File,
    Directory
}
