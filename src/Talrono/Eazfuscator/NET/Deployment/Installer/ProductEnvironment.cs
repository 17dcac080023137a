/*
 * Inspects the processes in the current Windows session to tell whether Visual Studio is running,
 * to guess whether an Express edition is in use, and to check whether running instances see the
 * same machine-level package path as this installation. All three public checks filter processes
 * the same way: first by session id, then by IsVisualStudioProcess. Each process is examined
 * inside its own try, and a failure there skips only that process. The whole scan also sits inside
 * an outer try, so any failure gives a fixed default: false for the detection checks and true for
 * the integration check.
 */
using Talrono.Eazfuscator.NET.Deployment.Ceip;
using Talrono.Eazfuscator.NET.VisualStudio;
using Talrono.FX.Diagnostics;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;

namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// Expresses installation capability by evaluating the clean environment.
    /// </summary>
    public static class ProductEnvironment
    {
        /// <summary>
        /// Returns true as soon as any installed version reports Express use. An exception during
        /// enumeration gives false.
        /// </summary>
        static bool IsVisualStudioExpressUsedCore()
        {
            try
            {
                foreach (var version in InstallationDetector.InstalledVersions)
                {
                    if (version.IsExpressUsed())
                        return true;
                }
            }
            catch (Exception)
            {
                // Ignore.
            }

            return false;
        }

        /// <summary>
        /// Gets a value that indicates whether some edition of Visual Studio Express is used.
        /// </summary>
        public static bool IsVisualStudioExpressUsed() => DetectVisualStudioExpressUsed();


        /// <summary>
        /// Compares the name case-insensitively against the process names of all editions. A null
        /// or empty name never matches.
        /// </summary>
        static bool IsVisualStudioProcessName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            return InstallationDetector.GetProcessNames(VisualStudioEditions.All).Contains(name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Rejects a process only when its name does not match, or when its company name can be
        /// read and lacks "Microsoft Corporation". If the main module cannot be read, the process
        /// is accepted on its name alone. A null company name throws and is caught in the same way.
        /// </summary>
        static bool IsVisualStudioProcess(Process p)
        {
            if (!IsVisualStudioProcessName(p.ProcessName))
                return false;

            try
            {
                if (!p.MainModule.FileVersionInfo.CompanyName.Contains("Microsoft Corporation"))
                    return false;
            }
            catch (Exception)
            {
                // Ignore.
                // This can happen for 64-bit processes due to security restrictions.
            }

            return true;
        }


        /// <summary>
        /// A matching non-devenv process in this session returns true immediately. If only devenv
        /// processes are found, the result is false. If no Visual Studio process is found at all,
        /// the result falls back to the installed versions.
        /// </summary>
        static bool DetectVisualStudioExpressUsed()
        {
            bool fullIdeFound = false;

            try
            {
                // Only processes in the same session count, so instances belonging to other
                // logged-on users are ignored.
                int currentSessionId = Process.GetCurrentProcess().SessionId;
                var processes = Process.GetProcesses();
                for (int i = 0; i < processes.Length; ++i)
                {
                    var p = processes[i];

                    // Processes can exit or deny access mid-scan. Catching per process keeps one
                    // such failure from ending the whole scan.
                    try
                    {
                        if (p.SessionId != currentSessionId)
                            continue;

                        if (!IsVisualStudioProcess(p))
                            continue;

                        if (p.ProcessName.Equals(VisualStudioHelper.DevEnvProcessName, StringComparison.OrdinalIgnoreCase))
                        {
                            // A full Visual Studio instance is running; keep looking for other editions.
                            fullIdeFound = true;
                            continue;
                        }

                        // A Visual Studio process other than the full IDE found.
                        // Hypothesize that this is an Express edition.
                        return true;
                    }
                    catch (Exception)
                    {
                        // Ignore.
                    }
                }

                // For example, with two devenv processes running, fullIdeFound is true and the
                // method returns false without consulting the installed versions.
                if (!fullIdeFound)
                {
                    // Fall back to the installed editions.
                    return IsVisualStudioExpressUsedCore();
                }
            }
            catch (Exception)
            {
                // Ignore.
            }

            return false;
        }

        /// <summary>
        /// Gets a value that indicates whether Visual Studio is running.
        /// </summary>
        public static bool IsVisualStudioRunning()
        {
            try
            {
                int currentSessionId = Process.GetCurrentProcess().SessionId;
                var processes = Process.GetProcesses();
                for (int i = 0; i < processes.Length; ++i)
                {
                    var p = processes[i];

                    try
                    {
                        if (p.SessionId != currentSessionId)
                            continue;

                        // The first process in this session that passes the Visual Studio filter
                        // settles the answer.
                        if (IsVisualStudioProcess(p))
                            return true;
                    }
                    catch (Exception)
                    {
                        // Ignore.
                    }
                }
            }
            catch (Exception)
            {
                // Ignore.
            }

            return false;
        }


        /// <summary>
        /// Determines whether this product is completely integrated with its environment.
        /// </summary>
        /// <returns><c>true</c> if the product is completely integrated; otherwise, <c>false</c>.</returns>
        public static bool IsProductCompletelyIntegrated()
        {
            try
            {
                var deploymentPath =
                    Environment.GetEnvironmentVariable(BuildCompositeScriptTool.NugetPackagesPathEnv, EnvironmentVariableTarget.Machine);

                // When the variable is unset at machine level, there is nothing to compare
                // against, so the product counts as integrated.
                if (string.IsNullOrEmpty(deploymentPath))
                    return true;

                var installationPath = ProductDeploymentService.Default.RootSetupInstance.InstallationPath;
                // The remaining checks apply only when the machine-level value equals the root
                // setup instance's installation path, compared ignoring case. Debug deployments
                // are also exempted below.
                if (!deploymentPath.Equals(installationPath, StringComparison.InvariantCultureIgnoreCase))
                    return true;

                var deployment = ProductDeploymentService.Default;
                if (deployment.DeploymentKind == ProductDeploymentKind.Debug)
                    return true;

                int currentSessionId = Process.GetCurrentProcess().SessionId;
                var processes = Process.GetProcesses();
                for (int i = 0; i < processes.Length; ++i)
                {
                    var p = processes[i];

                    try
                    {
                        if (p.SessionId != currentSessionId)
                            continue;

                        if (!IsVisualStudioProcess(p))
                            continue;

                        StringDictionary variables;
                        try
                        {
                            // If another process's environment cannot be read, that process is
                            // skipped rather than counted as not integrated.
                            variables = p.ReadEnvironmentVariables();
                        }
                        catch
                        {
                            variables = null;
                        }

                        if (variables == null)
                            continue;

                        var processDeploymentPath = variables[BuildCompositeScriptTool.NugetPackagesPathEnv];
                        // The process environment could be read but lacks the variable, so this
                        // instance does not see the deployment.
                        if (string.IsNullOrEmpty(processDeploymentPath))
                            return false;

                        // A different path is tolerated only when the deployment service
                        // recognizes it as a NuGet deployment path. If that check says no or
                        // throws, the method returns false.
                        if (!deploymentPath.Equals(processDeploymentPath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            try
                            {
                                if (deployment.IsNuGetDeploymentPath(processDeploymentPath))
                                    continue; // can neglect this instance
                            }
                            catch (Exception)
                            {
                                // Ignore.
                            }

                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        // Ignore.
                    }
                }
            }
            catch (Exception)
            {
                // Ignore.
            }

            // Reached when every examined instance matched or was skipped, or when an exception
            // escaped the outer try, so an error there is reported as integrated.
            return true;
        }
    }
}
