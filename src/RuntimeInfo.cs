using System;

/// <summary>
/// The runtime that the process runs on.
/// </summary>
sealed class RuntimeInfo
{
    public RuntimeInfo(Version version, string frameworkDescription)
    {
        Version = version;
        FrameworkDescription = frameworkDescription;
    }

    public Version Version { get; }

    public string FrameworkDescription { get; }
}
