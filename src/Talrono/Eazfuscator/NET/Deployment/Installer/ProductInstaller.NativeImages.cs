/*
 * Builds two lazily evaluated sequences for the installer. StoreFiles lists file paths, mostly
 * under the root installation path, and adds the runtime support assemblies only when their types
 * are not loaded from the global assembly cache. StoreItems clones a runtime-identifier template
 * once per chosen CPU architecture and tags each clone with that architecture and the add-in
 * installer path. Nothing is computed until a caller enumerates either sequence.
 */
using Talrono.Eazfuscator.NET.Deployment.Sets;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// The installer.
    /// </summary>
    public sealed partial class ProductInstaller
    {
        /// <summary>
        /// Paths come out in the order of the yields below; this method does not check whether any
        /// file exists.
        /// </summary>
        IEnumerable<string> StoreFiles()
        {
            string dir = GetRootInstallationPath();

            // GlobalAssemblyCache is false when the assembly defining ValueTuple was loaded from
            // somewhere other than the GAC, so the separate ValueTuple.dll is listed only in that
            // case.
            if (!typeof(ValueTuple).Assembly.GlobalAssemblyCache) // ValueTuple type is in an external assembly
                yield return Path.Combine(dir, "ValueTuple.dll");

            // Same test for the assembly defining ArrayPool.
            if (!typeof(ArrayPool<>).Assembly.GlobalAssemblyCache) // ArrayPool type is in an external assembly
                yield return Path.Combine(dir, "System.Buffers.dll");

            // Same test for the assembly defining Unsafe.
            if (!typeof(Unsafe).Assembly.GlobalAssemblyCache) // Unsafe type is in an external assembly
                yield return Path.Combine(dir, "System.Runtime.CompilerServices.Unsafe.dll");

            yield return Path.Combine(dir, "Core.Product.dll");

            yield return Path.Combine(dir, "Talrono.FX.Collections.dll");
            yield return Path.Combine(dir, "Talrono.FX.Diagnostics.CommandLine.dll");
            yield return Path.Combine(dir, "Talrono.FX.Diagnostics.Process.dll");
            yield return Path.Combine(dir, "Talrono.FX.IO.dll");
            yield return Path.Combine(dir, "Talrono.FX.Math.Intervals.dll");
            yield return Path.Combine(dir, "Talrono.FX.Text.dll");
            yield return Path.Combine(dir, "Talrono.FX.dll");

            yield return Path.Combine(dir, "Talrono.Eazfuscator.NET.Ceip.dll");
            yield return Path.Combine(dir, "Talrono.Eazfuscator.NET.Configuration.Settings.dll");

            yield return Path.Combine(dir, "Newtonsoft.Json.dll");
            yield return Path.Combine(dir, "Mono.Cecil.dll");
            yield return Path.Combine(dir, "Mono.Cecil.Rocks.dll");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "", "");
            yield return Path.Combine(dir, "");
            yield return Path.Combine(dir, "", "");

            // These two paths come from helper methods rather than from combining with dir.
            yield return GetAddInInstallerPath();
            yield return GetProtectedConfigurationToolPath();

            yield return Path.Combine(dir, "", "");
        }

        /// <summary>
        /// Yields nothing when no matcher is available. With platformOnly set, only the OS
        /// architecture is tried. Otherwise the process and OS architectures are both tried, plus
        /// X64 when the OS is Arm64. For example, an X64 process on an Arm64 OS gives X64, Arm64,
        /// X64, which Distinct reduces to X64, Arm64.
        /// </summary>
        IEnumerable<Item> StoreItems(bool platformOnly)
        {
            RuntimeIdentifierMatcher matcher = RuntimeIdentifierMatchers.GetMatcher();
            if (matcher == null)
                yield break;

            Architecture platform = GetPlatformArchitecture();

            IEnumerable<Architecture> architectures;
            if (platformOnly)
            {
                architectures = new SingleItemList<Architecture>(platform);
            }
            else
            {
                architectures = new[] { RuntimeInformation.ProcessArchitecture, platform };
                if (platform == Architecture.Arm64)
                    architectures = architectures.Append(Architecture.X64);
                architectures = architectures.Distinct();
            }

            var template = matcher.GetTemplate();
            string mainFilePath = GetAddInInstallerPath();

            // Intersect keeps only architectures the template reports, drops duplicates and keeps
            // the order of the first sequence. Each match gets its own clone of the template.
            foreach (var architecture in architectures.Intersect(template.GetArchitectures()))
            {
                Item item = ItemExtensions.Clone(template);
                item.Add(architecture);
                item.Add(mainFilePath);

                yield return item;
            }
        }

        /// <summary>
        /// This is the OS architecture, which can differ from
        /// RuntimeInformation.ProcessArchitecture, for example an X64 process running under
        /// emulation on Arm64.
        /// </summary>
        static Architecture GetPlatformArchitecture() => RuntimeInformation.OSArchitecture;
    }
}
