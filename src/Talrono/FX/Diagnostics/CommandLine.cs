using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Talrono.FX.Diagnostics
{
    /// <summary>
    /// Builds a command line that a Windows program parses back into the same arguments.
    /// </summary>
    public static class CommandLine
    {
        public static string Build(params string[] args) => Build((IEnumerable<string>)args);

        public static string Build(IEnumerable<string> args) => string.Join(" ", args.Select(Quote));

        /// <summary>
        /// Quotes an argument that is empty or holds a space, tab or quote; inside the quotes, a
        /// quote and the backslashes before a quote or the closing quote are escaped.
        /// </summary>
        static string Quote(string arg)
        {
            if (arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
                return arg;

            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (var ch in arg)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                sb.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                sb.Append(ch);
                backslashes = 0;
            }
            return sb.Append('\\', backslashes * 2).Append('"').ToString();
        }
    }
}
