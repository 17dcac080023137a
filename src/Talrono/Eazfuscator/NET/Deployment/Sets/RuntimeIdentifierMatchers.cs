/*
 * Finds ngen.exe for each processor architecture beside the framework version this process runs
 * on. It derives the framework root and version folder from the runtime directory, probes the
 * sibling folders for each architecture, and wraps the tools it finds in a
 * RuntimeIdentifierMatcher.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Talrono.Eazfuscator.NET.Deployment.Sets
{
    static class RuntimeIdentifierMatchers
    {
        /// <summary>
        /// Finds the native-image tool of each architecture beside the running framework; null where there is none.
        /// </summary>
        public static RuntimeIdentifierMatcher GetMatcher()
        {
            // The framework lives in <root>\Framework[64|Arm64]\<version>.
            string runtimeDirectory = Path.GetFullPath(RuntimeEnvironment.GetRuntimeDirectory()).TrimEnd(Path.DirectorySeparatorChar);
            // For <root>\Framework64\v4.x, version becomes "v4.x" and root becomes <root>, two
            // levels up.
            string version = Path.GetFileName(runtimeDirectory);
            string root = Path.GetDirectoryName(Path.GetDirectoryName(runtimeDirectory));
            // Null only when the runtime directory is too shallow to have a grandparent.
            if (root == null)
                return null;

            var toolPaths = new Dictionary<Architecture, string>();
            // The same version folder is probed under each architecture's framework folder, so
            // only tools of the running framework version count.
            foreach (var (architecture, folder) in new[] { (Architecture.X86, "Framework"), (Architecture.X64, "Framework64"), (Architecture.Arm64, "FrameworkArm64") })
            {
                string toolPath = Path.Combine(root, folder, version, "ngen.exe");
                if (File.Exists(toolPath))
                    toolPaths.Add(architecture, toolPath);
            }

            // Callers must handle null, which is returned when no architecture has the tool.
            return toolPaths.Count == 0 ? null : new RuntimeIdentifierMatcher(toolPaths);
        }
    }
}
