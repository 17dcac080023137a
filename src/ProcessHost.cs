#nullable enable

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// The running process as a possible SDK host.
/// </summary>
static class ProcessHost
{
    public static bool IsAvailable() => GetExecutablePath() != null;

    /// <summary>
    /// The file of the process's main module, or null where the platform does not give it.
    /// </summary>
    public static string? GetExecutablePath()
    {
        try
        {
            using (var process = Process.GetCurrentProcess())
                return process.MainModule?.FileName;
        }
        catch (Exception e) when (e is Win32Exception || e is NotSupportedException || e is InvalidOperationException)
        {
            return null;
        }
    }

    public static Architecture? GetArchitecture() => RuntimeInformation.ProcessArchitecture;
}
