/*
 * Reports the current runtime's version and description, but only on Windows, when the framework
 * description starts with a set prefix and a set type cannot be resolved. Otherwise it returns
 * null.
 */
using Talrono.FX.Threading;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

static class RuntimeDetector
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static EvaluateOnce<RuntimeInfo> m_Version = new(GetVersion);

    public static RuntimeInfo GetRuntimeInfo() => m_Version.Value;

    static RuntimeInfo GetVersion()
    {
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            return null;

        var frameworkDescription = RuntimeInformation.FrameworkDescription;

        if (!frameworkDescription.StartsWith(StringTable.GetString(-1652477122), StringComparison.Ordinal))
            return null;

        // Type.GetType returns null for a type it cannot find. Finding this one rules the runtime
        // out.
        if (Type.GetType(StringTable.GetString(-1652477152)) != null)
            return null;

        return new RuntimeInfo(Environment.Version, frameworkDescription);
    }
}
