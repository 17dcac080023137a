using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Talrono.Eazfuscator.NET.Deployment.Sets
{
    /// <summary>
    /// The framework's native-image tools, one an architecture.
    /// </summary>
    sealed class RuntimeIdentifierMatcher
    {
        readonly IDictionary<Architecture, string> m_ToolPaths;

        public RuntimeIdentifierMatcher(IDictionary<Architecture, string> toolPaths)
        {
            m_ToolPaths = toolPaths;
        }

        /// <summary>
        /// An installer host for the architectures that have the tool; each use clones it.
        /// </summary>
        public Item GetTemplate() => new Item(m_ToolPaths);
    }
}
