/*
 * Resolves the full path of a named tool file by probing root directories kept per processor
 * architecture. The probe order is the requested architecture first, then x64 for Arm64, then the
 * x86 root, and last a fallback locator. The constructor copies the caller's map, so later changes
 * to that map do not affect lookups. It rejects any map without an x86 entry, because every lookup
 * depends on that root.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Resources = Talrono.Eazfuscator.NET.Deployment.Installer.Resources;

/// <summary>
/// Locates toolset files that match the current computing environment.
/// </summary>
sealed class ToolsetConfigurationFinder : ILocator
{
    public ToolsetConfigurationFinder(
        IReadOnlyDictionary<Architecture, string> architectureToRootMap,
        Version minSupportedVersion,
        string projectName,
        Version projectVersion,
        ILocator? fallbackLocator)
    {
        // ToDictionary makes an independent copy of the entries, so the caller keeps ownership of
        // the original map.
        var archToAbsoluteRootMap = architectureToRootMap.ToDictionary(
            p => p.Key,
            p => p.Value);
        ArchitectureToRootMap = archToAbsoluteRootMap;

        if (!archToAbsoluteRootMap.ContainsKey(Architecture.X86))
            throw new ArgumentException(string.Format(Resources.Strings.ArchitecturePackage0DoesNotExist, Architecture.X86), nameof(architectureToRootMap));

        MinSupportedVersion = minSupportedVersion;
        DispatchingSpec = new ToolsetDispatchingSpec(projectName, projectVersion);
        FallbackLocator = fallbackLocator;
    }

    IReadOnlyDictionary<Architecture, string> ArchitectureToRootMap { get; }

    public string DisplayPath => ProductIdentifier.ResolveProductVersion(DispatchingSpec.ProjectName, DispatchingSpec.ProjectVersion);

    public Version MinSupportedVersion { get; }

    public string X86Path => ArchitectureToRootMap[Architecture.X86];

    public IEnumerable<Architecture> SupportedArchitectures => ArchitectureToRootMap.Keys;

    /// <summary>
    /// Lookups target the architecture of the running process.
    /// </summary>
    public string FindTool(string tool) => FindToolFor(tool, RuntimeInformation.ProcessArchitecture);

    public string FindToolFor(string tool, Architecture? architecture)
    {
        string? result = null;

        // A null or x86 architecture skips this probe, and the x86 root is tried below instead.
        if (architecture is not null and not Architecture.X86)
        {
            if (ArchitectureToRootMap.TryGetValue(architecture.Value, out var toolRoot))
                result = CombinePath(toolRoot, tool);
        }

        // Example: for Arm64 with only x86 and x64 roots, tool "a.exe" probes the x64 root's a.exe
        // and then the x86 root's a.exe.
        if (architecture is Architecture.Arm64)
        {
            // Arm64 has no native architecture-specific toolset distribution, so it uses x64 one as a fallback.
            if (!File.Exists(result) && ArchitectureToRootMap.TryGetValue(Architecture.X64, out var toolRoot))
                result = CombinePath(toolRoot, tool);
        }

        // File.Exists returns false for null, so a missing architecture root also lands here.
        if (!File.Exists(result))
            result = CombinePath(ArchitectureToRootMap[Architecture.X86], tool);

        // The fallback's answer is taken only if its file exists. Otherwise the x86 candidate
        // stays as the result.
        if (!File.Exists(result))
        {
            var fallback = FallbackLocator;
            if (fallback is not null)
            {
                var fallbackTool = fallback.FindToolFor(tool, architecture);
                if (File.Exists(fallbackTool))
                    result = fallbackTool;
            }
        }

        // The result is never null, but it may name a file that does not exist.
        return result;
    }

    public IToolsetDispatchingSpec DispatchingSpec { get; }

    public ILocator? FallbackLocator { get; }

    /// <summary>
    /// GetFullPath resolves a relative root against the current directory and collapses "." and
    /// ".." segments.
    /// </summary>
    internal static string CombinePath(string root, string? tool)
    {
        var path = Path.GetFullPath(Path.Combine(root, tool ?? string.Empty));

        if (tool is null)
        {
            // Append directory separator in order to guarantee that a consumer can find a directory root name (if any).
            path += Path.DirectorySeparatorChar;
        }

        return path;
    }
}
