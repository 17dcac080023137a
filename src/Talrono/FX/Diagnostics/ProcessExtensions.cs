/*
 * Reads another process's environment on Linux from procfs, splitting its NUL-separated block into
 * name/value pairs.
 */
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Talrono.FX.Diagnostics
{
    static class ProcessExtensions
    {
        /// <summary>
        /// The process's environment block, read from /proc/&lt;pid&gt;/environ.
        /// </summary>
        public static StringDictionary ReadEnvironmentVariables(this Process process)
        {
            var result = new StringDictionary();
            // File.ReadAllText throws if the proc entry is missing or unreadable.
            var block = File.ReadAllText("/proc/" + process.Id + "/environ", Encoding.UTF8);
            foreach (var entry in block.Split('\0'))
            {
                int i = entry.IndexOf('=');
                // i > 0 skips the empty piece after the final NUL and entries without a name.
                // Splitting at the first '=' turns "A=b=c" into A → "b=c". A later duplicate name
                // overwrites an earlier one.
                if (i > 0)
                    result[entry.Substring(0, i)] = entry.Substring(i + 1);
            }
            return result;
        }
    }
}
