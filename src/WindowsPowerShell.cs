/*
 * Describes a PowerShell executable by its root directory and its path relative to that root,
 * which is computed once at construction. It also carries fixed switches that read a command from
 * standard input. GetExecutableFixedPath joins the root with a given relative path. The shell32
 * wrapper is created on first access and then reused.
 */
#nullable enable

using Talrono.FX.IO;
using System.Diagnostics;

sealed class WindowsPowerShell(
    string rootPath,
    string executablePath)
    : ICommand
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly DirectoryPath _rootPath = new(rootPath);
    readonly string _relativePath = PathPolyfills.GetRelativePath(rootPath, executablePath);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Shell32? _shell32;

    public string Options =>
        "-windowstyle minimized " +
        "-executionpolicy bypass " +
        "-inputformat text " +
        "-outputformat text " +
        "-command -"
        ;

    public string ResolvedPath => _rootPath.GetTrimmedPath();

    public string RelativePath => _relativePath;

    public string GetExecutableFixedPath(string? value) => _rootPath.CombineWith(value);

    public IShell32 Shell32 => _shell32 ??= new Shell32("shell32.dll");
}
