#nullable enable

using System.Runtime.InteropServices;

/// <summary>
/// A folder that may hold a .NET SDK, with its architecture when known and the source that found it.
/// </summary>
sealed class SdkCandidate
{
    public SdkCandidate(string path, Architecture? architecture)
    {
        Path = path;
        Architecture = architecture;
    }

    public string Path { get; }

    public Architecture? Architecture { get; }

    public CandidateSource Source { get; private set; }

    public void SetSource(CandidateSource source) => Source = source;
}
