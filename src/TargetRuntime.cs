using System;

/// <summary>
/// The runtime this code runs on.
/// </summary>
static class TargetRuntime
{
    public static Version GetVersion() => Environment.Version;
}
