using System;
using System.IO;

namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// Locates the system's tools.
    /// </summary>
    static class SystemTools
    {
        /// <summary>
        /// The access-control tool in the system folder; a bare name, looked up on PATH, where the system has no such folder.
        /// </summary>
        public static string GetAccessControlToolPath() => Path.Combine(Environment.SystemDirectory, "icacls");
    }
}
