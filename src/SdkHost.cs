using System.Runtime.InteropServices;

/// <summary>
/// The .NET SDK host executable.
/// </summary>
static class SdkHost
{
    public static string GetExecutableName() =>
        RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "dotnet.exe" : "dotnet";
}
