using Talrono.FX.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Talrono.Eazfuscator.NET.Deployment.Sets
{
    /// <summary>
    /// An installer host: installs and uninstalls the native image of an assembly for one
    /// architecture, with the configuration of a main file, through the framework's native-image tool.
    /// </summary>
    sealed class Item
    {
        internal Item(IDictionary<Architecture, string> toolPaths)
        {
            ToolPaths = new Dictionary<Architecture, string>(toolPaths);
        }

        /// <summary>
        /// The native-image tool of each architecture that has one.
        /// </summary>
        internal Dictionary<Architecture, string> ToolPaths { get; }

        internal Architecture? Architecture { get; set; }

        internal string MainFilePath { get; set; }

        public IEnumerable<Architecture> GetArchitectures() => ToolPaths.Keys;

        public void Add(Architecture architecture) => Architecture = architecture;

        public void Add(string mainFilePath) => MainFilePath = mainFilePath;

        /// <summary>
        /// Installs the assembly's native image; queued at the given priority, or at once.
        /// </summary>
        public void Install(string assemblyPath, bool queue, int? priority, CancellationToken cancellationToken) =>
            Run("install", assemblyPath, queue ? (priority.HasValue ? "/queue:" + priority.Value : "/queue") : null, cancellationToken);

        public void Uninstall(string assemblyPath, CancellationToken cancellationToken) =>
            Run("uninstall", assemblyPath, null, cancellationToken);

        void Run(string command, string assemblyPath, string option, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var arguments = new List<string> { command, assemblyPath };
            if (MainFilePath != null)
                arguments.Add("/ExeConfig:" + MainFilePath);
            if (option != null)
                arguments.Add(option);
            arguments.Add("/nologo");

            ProcessCapture.RunProcess(ToolPaths[Architecture ?? RuntimeInformation.ProcessArchitecture], CommandLine.Build(arguments));
        }
    }
}
