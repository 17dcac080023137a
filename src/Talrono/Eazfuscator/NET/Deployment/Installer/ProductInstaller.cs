/*
 * Runs one installer custom action, chosen by the Parameters dictionary, which the caller must
 * fill before calling Run. Run turns on tracing, reads the custom action data and the product
 * custom action data, and dispatches on them. For reinstalls it only caches or removes the setup
 * package; otherwise it registers or unregisters the add-in with detected products, the scheme
 * catalog and the store hosts, runs external tools and adjusts the temp folder. Most steps catch
 * and trace their own exceptions, so one failure rarely stops the steps after it. Tool paths,
 * installer options and flags are read lazily from the shared parameters and the root setup
 * instance.
 */
using Talrono.Eazfuscator.NET.Ceip;
using Talrono.Eazfuscator.NET.Configuration.Settings;
using Talrono.Eazfuscator.NET.Deployment;
using Talrono.Eazfuscator.NET.VisualStudio;
using Talrono.FX.Diagnostics;
using Talrono.FX.IO;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using static Talrono.Eazfuscator.NET.Deployment.DeploymentConfiguration;

namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// The product installer.
    /// </summary>
    public sealed partial class ProductInstaller
    {
        /// <summary>
        /// Built on first use by GetAddInInstallerPath from the root installation path, then reused
        /// for the rest of the instance's life.
        /// </summary>
        string _addInInstallerPath;
        /// <summary>
        /// Install resets this to false, then each RegisterProductComponent call ORs in its
        /// product's result, so it ends true if any detected product reported settings.
        /// </summary>
        bool _isProductSettingsExisting;
        /// <summary>
        /// Stays null until GetInstallerOptions first parses the InstallerOptions parameter.
        /// </summary>
        HashSet<string> _installerOptions;

        /// <summary>
        /// Gets the collection of the installation parameters.
        /// </summary>
        public IDictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>
        /// An absent name yields null instead of throwing. Lookup is ordinal, so the case of the
        /// name must match exactly.
        /// </summary>
        string GetParameter(string name)
        {
            Parameters.TryGetValue(name, out string result);
            return result;
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are dropped when TRACE is not
        /// defined, and no log is set up.
        /// </summary>
        [Conditional("TRACE")]
        static void SetupTrace()
        {
            string logFilePath = null;

            // Any failure in this block is swallowed, so a logging problem never stops the
            // installer action.
            try
            {
                // CreateDirectory also succeeds when the folder already exists.
                string logDirectoryPath = Path.Combine(Path.GetTempPath(), "Eazfuscator.NET", "Installer");
                Directory.CreateDirectory(logDirectoryPath);
                logFilePath = Path.Combine(logDirectoryPath, "Install.Trace.log");

                var logFile = new FileInfo(logFilePath);
                // Caps log growth. A file larger than 1,048,576 bytes is deleted and the listener
                // starts a new one; a file of exactly that size is kept. If the delete hits an
                // IOException, the listener appends to the old file.
                if (logFile.Exists && logFile.Length > 1024 * 1024)
                {
                    try
                    {
                        logFile.Delete();
                    }
                    catch (IOException)
                    {
                        // Ignore.
                    }
                }

                // Each call adds one more listener. Run calls this once per action.
                Trace.Listeners.Add(new TextWriterTraceListener(logFilePath));

                // With AutoFlush on, each trace line is written straight to the file, so the log
                // is complete even if the process ends without flushing.
                Debug.AutoFlush = Trace.AutoFlush = true;
            }
            catch
            {
                // Ignore.
            }
        }

        /// <summary>
        /// Invokes an installation task specified by the custom action data.
        /// </summary>
        public void Run()
        {
            // Started before the try, so the finally block stops it even when an action or the
            // unsupported-action exception escapes.
            CeipService.Start();

            try
            {
                SetupTrace();

                // Picks which of the four actions runs. The product custom action data read next
                // picks the full or the package-only variant.
                string customActionData = GetParameter(ParameterNames.CustomActionData);

                string productCustomActionData = GetProductCustomActionData();

                // Writes a blank line so each run stands apart in the appended log.
                Trace.WriteLine(string.Empty);

                Trace.TraceInformation(
                    "Invoking installer at {0}: {1} | {2}, version {3}",
                    DateTime.Now.ToString(CultureInfo.InvariantCulture),
                    customActionData,
                    productCustomActionData ?? "(not available)",
                    typeof(ProductInstaller).Assembly.GetName().Version.ToString());

                // Example: InstallProduct with Reinstall runs only InstallProductPackage.
                // InstallProduct with null or any other product data runs the full Install. A null
                // or unknown action falls to default and throws.
                switch (customActionData)
                {
                    case CustomActions.InstallProduct:
                        switch (productCustomActionData)
                        {
                            case InstallationTypes.Reinstall: InstallProductPackage(); break;
                            default: Install(); break;
                        }
                        break;

                    case CustomActions.UninstallProduct:
                        switch (productCustomActionData)
                        {
                            case InstallationTypes.Reinstall: UninstallProductPackage(); break;
                            default: Uninstall(); break;
                        }
                        break;

                    case CustomActions.FinalizeProductInstall:
                        FinalizeProductInstall();
                        break;

                    case CustomActions.FinalizeProductUninstall:
                        FinalizeProductUninstall();
                        break;

                    default:
                        // This exception leaves Run after the finally block has stopped the
                        // service.
                        throw new Exception("Unsupported custom action.");
                }
            }
            finally
            {
                CeipService.Stop();
            }
        }

        /// <summary>
        /// Every tool path below is derived from this root, read from the default deployment
        /// service each time.
        /// </summary>
        string GetRootInstallationPath() => RootSetupInstance.InstallationPath;

        IProductSetupInstance RootSetupInstance => ProductDeploymentService.Default.RootSetupInstance;

        /// <summary>
        /// The ??= caches the combined path, so later changes to the root are not picked up.
        /// </summary>
        string GetAddInInstallerPath() => _addInInstallerPath ??= Path.Combine(GetRootInstallationPath(), AddInInstallerFileName);

        string GetProtectedConfigurationToolPath() => Path.Combine(GetRootInstallationPath(), ProtectedConfigurationToolFileName);

        /// <summary>
        /// Depends on the order of the ProductState values. A state at or above Absent counts as
        /// not installed. A state from Partial up to Absent defers to IsComplete. Any lower state
        /// counts as present.
        /// </summary>
        static bool HasExistingComponent(InstallationDetector product)
        {
            var state = product.GetState();
            if (state >= ProductState.Absent)
                return false;

            if (state >= ProductState.Partial)
                return product.IsComplete();

            return true;
        }

        /// <summary>
        /// The add-in is registered only with products that have an existing component, but the
        /// settings check runs for every product. Exceptions are traced as warnings, so one failing
        /// product does not stop the others in Install's loop.
        /// </summary>
        void RegisterProductComponent(InstallationDetector product)
        {
            try
            {
                if (HasExistingComponent(product))
                {
                    product.GetRegistryProbe().Register(
                        AddInRegistrationName,
                        GetAddInInstallerPath(),
                        null,
                        GetRootInstallationPath(),
                        IntegrationRegistrationOptions.None);
                }

                // The OR keeps a true from an earlier product when a later one reports false.
                _isProductSettingsExisting |= product.HasSettings(false);
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(ex.ToString());
            }
        }

        /// <summary>
        /// Unregistration failures are traced as errors, unlike the warnings used when registering.
        /// The loop in Uninstall carries on either way.
        /// </summary>
        void UnregisterProductComponent(InstallationDetector product)
        {
            try
            {
                if (HasExistingComponent(product))
                    product.GetRegistryProbe().Unregister(AddInRegistrationName);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// When installing, the scheme folder is registered only if it exists on disk. When
        /// uninstalling, the scheme is unregistered unconditionally. Creating the context and
        /// catalog sits outside the try blocks, so failures there reach the caller.
        /// </summary>
        void RegisterProductComponents(bool installing)
        {
            var context = new SchemeContext(SchemeContextOptions.None);
            var catalog = context.GetCatalog();

            if (installing)
            {
                string schemesPath = Path.Combine(GetRootInstallationPath(), SchemesDirectoryName);
                if (Directory.Exists(schemesPath))
                {
                    try
                    {
                        catalog.Register(SchemeName, schemesPath);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(ex.ToString());
                    }
                }
            }
            else
            {
                try
                {
                    catalog.Unregister(SchemeName);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Acts only on Windows NT 6.1 or later. It ends IDE processes that have no main window and
        /// leaves any process with a visible window running.
        /// </summary>
        static void KillVisualStudio()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform == PlatformID.Win32NT)
            {
                // Example: version 6.0 fails this test, while 6.1 and 10.0 pass.
                if (os.Version >= new Version(6, 1))
                {
                    try
                    {
                        foreach (Process process in Process.GetProcessesByName(VisualStudioHelper.DevEnvProcessName))
                        {
                            // Each process has its own try, so one process that can't be ended or
                            // inspected does not stop the rest.
                            try
                            {
                                if (process.MainWindowHandle == IntPtr.Zero)
                                    process.Kill();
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
                }
            }
        }

        /// <summary>
        /// Installs every file from StoreFiles into every host from StoreItems(true). Files missing
        /// on disk are skipped with a warning.
        /// </summary>
        void RegisterInstallerAssemblies()
        {
            try
            {
                foreach (var host in StoreItems(true))
                {
                    foreach (string assemblyPath in StoreFiles())
                    {
                        if (!File.Exists(assemblyPath))
                        {
                            Trace.TraceWarning(
                                "Unable to install an add-in assembly located at: {0}. File does not exist.",
                                assemblyPath);
                            continue;
                        }

                        // The level is 3 unless the file name matches. The elevated add-in
                        // installer without a shell folder path gets null. The protected
                        // configuration tool gets 1 when the legacy tool is present, and otherwise
                        // stays at 3. The add-in installer gets 2. Names are compared with
                        // FileSystem.PathComparison on the file name only.
                        int? registrationLevel = 3;

                        string fileName = Path.GetFileName(assemblyPath);
                        if (fileName.Equals(ElevatedAddInInstallerFileName, FileSystem.PathComparison) && !HasVsShellFolderPath())
                            registrationLevel = null;
                        else if (fileName.Equals(ProtectedConfigurationToolFileName, FileSystem.PathComparison) && IsLegacyVersionInstalled())
                            registrationLevel = 1;
                        else if (fileName.Equals(AddInInstallerFileName, FileSystem.PathComparison))
                            registrationLevel = 2;

                        // The second argument mirrors whether a level was chosen, so a null level
                        // passes false.
                        host.Install(assemblyPath, registrationLevel.HasValue, registrationLevel, default);

                        Trace.TraceInformation(
                            "Unable to register an add-in assembly located at {0} with an argument '{1}'. Access denied.",
                            assemblyPath,
                            registrationLevel?.ToString() ?? "None");
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Walks StoreFiles in reverse, so files are removed in the opposite order to installation.
        /// Each file has its own try, and missing files are skipped silently.
        /// </summary>
        void UnregisterInstallerAssemblies()
        {
            try
            {
                foreach (var host in StoreItems(false))
                {
                    foreach (string assemblyPath in StoreFiles().Reverse())
                    {
                        try
                        {
                            if (File.Exists(assemblyPath))
                                host.Uninstall(assemblyPath, default);
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Detectors for every product kind, enumerated fresh on each call.
        /// </summary>
        static IEnumerable<InstallationDetector> GetProducts() => ProductCatalog.GetProducts(ProductKinds.All);

        /// <summary>
        /// Sends the settings broadcast first, then writes product, scheme and store registrations.
        /// It then ends windowless IDE processes, runs the configuration tool, sets up the temp
        /// folder and records the install.
        /// </summary>
        void Install()
        {
            RequestVisualStudioReset();

            // Reset so the flag reflects only the products seen in this run.
            _isProductSettingsExisting = false;

            foreach (InstallationDetector product in GetProducts())
                RegisterProductComponent(product);

            RegisterProductComponents(true);

            RegisterInstallerAssemblies();

            KillVisualStudio();

            RunProtectedConfigurationTool(CustomActions.InstallProduct);

            try
            {
                // Temp folder errors are traced here, so the install is still recorded.
                ConfigureTempDirectory();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            CeipService.TrackInstall();
        }

        /// <summary>
        /// Builds the command line from the apply prefix, the action and the action suffix, plus an
        /// options block only when the set is non-empty. Example: a shell folder path and
        /// InstallerOptions "a;b" give three options joined by OptionsSeparator. HashSet order is
        /// unspecified, so their order on the command line is too.
        /// </summary>
        void RunProtectedConfigurationTool(string action)
        {
            try
            {
                // Adds the parameter's name as an option, not its value.
                var options = new HashSet<string>();
                if (HasVsShellFolderPath())
                    options.Add(ParameterNames.VsShellFolderPath);
                // UnionWith drops duplicates, so an installer option equal to that name appears
                // only once.
                options.UnionWith(GetInstallerOptions());

                string toolPath = GetProtectedConfigurationToolPath();

                var commandLine = new StringBuilder(ApplyArgumentPrefix);
                commandLine.Append(action).Append(ActionArgumentSuffix);
                if (options.Count != 0)
                {
                    commandLine
                        .Append(OptionsArgumentPrefix)
                        .Append(string.Join(OptionsSeparator, options))
                        .Append(OptionsArgumentSuffix);
                }

                ProcessCapture.RunProcess(toolPath, commandLine.ToString());
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// CommandLine.Build turns the prefixed action into the argument string. A launch failure
        /// is traced, not thrown.
        /// </summary>
        void PublishAddIn(string action)
        {
            try
            {
                ProcessCapture.RunProcess(GetAddInInstallerPath(), CommandLine.Build(ApplyArgumentPrefix + action));
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Undoes Install roughly in reverse. It removes the temp folder setup, runs the
        /// configuration tool, drops the scheme, product add-ins and store assemblies, then the
        /// unregistration log and machine factory settings. Finally it records the uninstall.
        /// </summary>
        void Uninstall()
        {
            try
            {
                UnconfigureTempDirectory();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            RunProtectedConfigurationTool(CustomActions.UninstallProduct);

            UnregisterComponents();

            RegisterProductComponents(false);

            foreach (InstallationDetector product in GetProducts())
                UnregisterProductComponent(product);

            UnregisterInstallerAssemblies();

            try
            {
                // Failure to delete this log is only a warning.
                string installerUnregistrationLogPath = Path.Combine(GetRootInstallationPath(), AddInInstallerUnregistrationLogFileName);
                if (File.Exists(installerUnregistrationLogPath))
                    File.Delete(installerUnregistrationLogPath);
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(ex.ToString());
            }

            try
            {
                DeleteMachineFactorySettings();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            CeipService.TrackUninstall();
        }

        /// <summary>
        /// Broadcasts WM_SETTINGCHANGE to all top-level windows, naming the environment string, so
        /// windows that listen can react to the change. Failures are traced.
        /// </summary>
        void RequestVisualStudioReset()
        {
            try
            {
                NativeMethods.BroadcastMessageToUI(
                    NativeMethods.HWND_BROADCAST,
                    NativeMethods.WM_SETTINGCHANGE,
                    IntPtr.Zero,
                    NativeStrings.VisualStudioEnvironment,
                    0U, 1000U, IntPtr.Zero
                );
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        void UnregisterComponents()
        {
        }

        /// <summary>
        /// A blank or whitespace value counts as absent. When present, shortcut creation and
        /// deletion and factory settings removal are skipped, and the elevated add-in installer
        /// gets no registration level.
        /// </summary>
        bool HasVsShellFolderPath() => !string.IsNullOrWhiteSpace(GetParameter(ParameterNames.VsShellFolderPath));

        string GetProductCustomActionData() => GetParameter(ParameterNames.ProductCustomActionData);

        /// <summary>
        /// Any non-blank value, even "0" or "false", makes this true.
        /// </summary>
        bool IsElevated() => !string.IsNullOrWhiteSpace(GetParameter(ParameterNames.IsElevated));

        string GetPackagePath() => GetParameter(ParameterNames.PackagePath);

        string GetPackagePathOrThrow()
        {
            string packagePath = GetPackagePath();
            if (string.IsNullOrWhiteSpace(packagePath))
                throw new Exception("Package path is not specified.");
            return packagePath;
        }

        /// <summary>
        /// Blank input gives null. Malformed text makes Guid.Parse throw a FormatException, which
        /// reaches the caller's catch.
        /// </summary>
        Guid? GetProductCode()
        {
            string productCode = GetParameter(ParameterNames.ProductCode);
            if (string.IsNullOrWhiteSpace(productCode))
                return null;
            return Guid.Parse(productCode);
        }

        Guid GetProductCodeOrThrow()
        {
            Guid? productCode = GetProductCode();
            if (!productCode.HasValue)
                throw new Exception("Product code is not specified.");
            return productCode.Value;
        }

        /// <summary>
        /// A legacy install is detected only by the presence of that tool file in the root folder.
        /// </summary>
        bool IsLegacyVersionInstalled() => File.Exists(Path.Combine(GetRootInstallationPath(), LegacyInstallationToolFileName));

        /// <summary>
        /// Package-only reinstall path. Each step has its own try, so the product version is still
        /// set if caching fails.
        /// </summary>
        void InstallProductPackage()
        {
            Trace.WriteLine("Installing the product package.");

            try
            {
                CacheProductPackage();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            try
            {
                SetupProductVersion();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        void UninstallProductPackage()
        {
            Trace.WriteLine("Uninstalling the product package.");

            try
            {
                DeleteProductPackageCache();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// A machine-wide folder under the common application data directory, the parent of the
        /// package cache.
        /// </summary>
        static string GetCommonDataDirectoryPath()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                CompanyDirectoryName, "Eazfuscator.NET");
        }

        /// <summary>
        /// Does work only when the elevated flag is absent. Otherwise it just traces. It throws
        /// when the package path is blank or missing, or the product code is absent, and
        /// InstallProductPackage traces these errors.
        /// </summary>
        void CacheProductPackage()
        {
            Trace.WriteLine("Caching the product package.");

            Trace.WriteLine("isElevated = " + IsElevated().ToString());
            Trace.WriteLine("hasVsShellFolderPath = " + HasVsShellFolderPath().ToString());
            Trace.WriteLine("PackagePath = " + GetPackagePath());
            Trace.WriteLine("ProductCode = " + GetProductCode().ToString());

            if (!IsElevated())
            {
                string packagePath = GetPackagePathOrThrow();
                if (!File.Exists(packagePath))
                    throw new Exception("Unable to locate the setup package installer.");

                Guid productCode = GetProductCodeOrThrow();

                string commonDataDirectoryPath = GetCommonDataDirectoryPath();
                // The shared parent is created or re-secured before the cache folder inside it.
                CreateSharedDirectory(commonDataDirectoryPath);

                // Layout is common data folder, then Cache, then the product code in
                // PackageCacheDirectoryGuidFormat.
                string cacheDirectoryPath = Path.Combine(commonDataDirectoryPath, "Cache", productCode.ToString(PackageCacheDirectoryGuidFormat));
                var directorySecurity = new DirectorySecurity();
                AddPackageCacheAccessRules(directorySecurity);
                // The ACL grants read to everyone and full control to SYSTEM and Administrators.
                // It is applied at creation, and set on a cache folder that already exists.
                foreach (string path in new[] { Path.GetDirectoryName(cacheDirectoryPath), cacheDirectoryPath })
                    if (Directory.Exists(path))
                        Directory.SetAccessControl(path, directorySecurity);
                // Applies the ACL only when it creates the folder. Existing folders were handled
                // by the loop above.
                Directory.CreateDirectory(cacheDirectoryPath, directorySecurity);

                string cachedPackagePath = Path.Combine(cacheDirectoryPath, Path.GetFileName(packagePath));
                // Overwrite is on, so a repeated reinstall replaces an older cached copy. The file
                // then gets its own explicit ACL.
                File.Copy(packagePath, cachedPackagePath, true);
                var fileSecurity = new FileSecurity();
                AddPackageCacheAccessRules(fileSecurity);
                File.SetAccessControl(cachedPackagePath, fileSecurity);

                // Adds the cache folder to the product's Windows Installer source list, with the
                // code in braced "B" form. The result is only traced; zero means success.
                int result = NativeMethods.MsiSourceListAddSource(productCode.ToString("B"), null, 0, cacheDirectoryPath);
                Trace.WriteLine("MsiSourceListAddSource result: " + result.ToString());
            }
        }

        /// <summary>
        /// Removes this product's cache folder, then the Cache root if it is left empty. If the
        /// Cache root does not exist, the enumeration throws and UninstallProductPackage traces the
        /// error.
        /// </summary>
        void DeleteProductPackageCache()
        {
            Trace.WriteLine("isElevated = " + IsElevated().ToString());
            Trace.WriteLine("hasVsShellFolderPath = " + HasVsShellFolderPath().ToString());
            Trace.WriteLine("ProductCode = " + GetProductCode().ToString());

            Guid productCode = GetProductCodeOrThrow();
            string cacheRootPath = Path.Combine(GetCommonDataDirectoryPath(), "Cache");

            DeleteDirectory(Path.Combine(cacheRootPath, productCode.ToString(PackageCacheDirectoryGuidFormat)));

            if (!Directory.EnumerateFileSystemEntries(cacheRootPath).Any())
                DeleteDirectory(cacheRootPath);
        }

        /// <summary>
        /// A missing folder is a no-op. IOException is ignored, but other exceptions such as access
        /// denied reach the caller.
        /// </summary>
        static void DeleteDirectory(string path)
        {
            if (!Directory.Exists(path))
                return;

            try
            {
                Directory.Delete(path, true);
            }
            catch (IOException)
            {
                // Ignore.
            }
        }

        /// <summary>
        /// Gives Everyone read, execute and write. A new folder gets the rule at creation without
        /// an explicit owner.
        /// </summary>
        static void CreateSharedDirectory(string path)
        {
            var directorySecurity = new DirectorySecurity();
            directorySecurity.AddAccessRule(
                new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    FileSystemRights.ReadAndExecute | FileSystemRights.Write,
                    AccessControlType.Allow));
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path, directorySecurity);
            else
            {
                // An existing directory, which another user may have created first, gets the same
                // ACL and the administrators as its owner.
                directorySecurity.SetOwner(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null));
                Directory.SetAccessControl(path, directorySecurity);
            }
        }

        /// <summary>
        /// Takes the common FileSystemSecurity base, so the cache folders and the cached file get
        /// the same owner and rules.
        /// </summary>
        static void AddPackageCacheAccessRules(FileSystemSecurity security)
        {
            // Administrators own the cache and no inherited rule applies, so a user who created a
            // cache folder first keeps no rights to it.
            security.SetOwner(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null));
            security.SetAccessRuleProtection(true, false);
            security.AddAccessRule(
                new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    FileSystemRights.ReadAndExecute,
                    AccessControlType.Allow));
            security.AddAccessRule(
                new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
                    FileSystemRights.FullControl,
                    AccessControlType.Allow));
            security.AddAccessRule(
                new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
                    FileSystemRights.FullControl,
                    AccessControlType.Allow));
        }

        /// <summary>
        /// Migrates settings first, then runs the configuration tool, publishes the add-in and
        /// updates shortcuts. The last three catch their own errors, so each runs even if an
        /// earlier one fails.
        /// </summary>
        void FinalizeProductInstall()
        {
            MigrateProductSettings();

            RunProtectedConfigurationTool(CustomActions.FinalizeProductInstall);
            PublishAddIn(CustomActions.FinalizeProductInstall);

            try
            {
                CreateShortcuts();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Each of the three steps has its own try, so a failing tool run does not keep the
        /// shortcut or user settings from being removed.
        /// </summary>
        void FinalizeProductUninstall()
        {
            try
            {
                RunProtectedConfigurationTool(CustomActions.FinalizeProductUninstall);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            try
            {
                DeleteShortcuts();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            try
            {
                DeleteUserFactorySettings();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Splits on ';', dropping empty entries, into an ordinal set. Example: "x;;y;x" gives
        /// {"x","y"}, and a missing parameter gives an empty set. The result is cached, so later
        /// changes to Parameters are not seen.
        /// </summary>
        HashSet<string> GetInstallerOptions()
        {
            if (_installerOptions == null)
            {
                string options = GetParameter(ParameterNames.InstallerOptions) ?? string.Empty;
                _installerOptions = new HashSet<string>(
                    options.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries),
                    StringComparer.Ordinal);
            }
            return _installerOptions;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void MigrateProductSettings()
        {
            try
            {
                ProductSettings.Migrate();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Points to the current user's desktop with a fixed file name.
        /// </summary>
        string GetShortcutFilePath() =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "Eazfuscator.NET 2022.lnk");

        /// <summary>
        /// The COM storage mode for read/write access, used when loading an existing shortcut.
        /// </summary>
        const int STGM_READWRITE = 2;

        /// <summary>
        /// An existing shortcut is always retargeted to the add-in installer with the current
        /// arguments, even when a shell folder path is set. A new one is created only when no shell
        /// folder path is set.
        /// </summary>
        void CreateShortcuts()
        {
            string shortcutFilePath = GetShortcutFilePath();

            if (!File.Exists(shortcutFilePath))
            {
                if (!HasVsShellFolderPath())
                {
                    var shortcut = (NativeMethods.IShellLinkW)new NativeMethods.ShellLink();
                    shortcut.SetArguments(ShortcutArguments);
                    shortcut.SetPath(GetAddInInstallerPath());
                    ((IPersistFile)shortcut).Save(shortcutFilePath, false);
                }
            }
            else
            {
                var shortcut = (NativeMethods.IShellLinkW)new NativeMethods.ShellLink();
                var file = (IPersistFile)shortcut;
                file.Load(shortcutFilePath, STGM_READWRITE);
                shortcut.SetArguments(ShortcutArguments);
                shortcut.SetPath(GetAddInInstallerPath());
                file.Save(shortcutFilePath, false);
            }
        }

        /// <summary>
        /// Deletes only under the same condition used for creating a new shortcut.
        /// </summary>
        void DeleteShortcuts()
        {
            if (!HasVsShellFolderPath())
            {
                string shortcutFilePath = GetShortcutFilePath();
                if (File.Exists(shortcutFilePath))
                    File.Delete(shortcutFilePath);
            }
        }

        void SetupProductVersion()
        {
            Trace.WriteLine("Setting up the product version.");

            Guid productCode = GetProductCodeOrThrow();
            Trace.WriteLine("ProductCode = " + productCode.ToString());

            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (RegistryKey key = baseKey?.OpenSubKey(ProductRegistryKeyPathPrefix + productCode.ToString("B").ToUpperInvariant(), true))
            {
                if (key != null)
                {
                    Trace.WriteLine("Setting state values.");
                    key.SetValue("ProductVersion", ProductInformationService.Default.Version.ToString(3));
                    Trace.WriteLine("Done setting keys.");
                }
            }
        }

        /// <summary>
        /// Skipped when a shell folder path is set, like the machine-wide variant.
        /// </summary>
        void DeleteUserFactorySettings()
        {
            if (HasVsShellFolderPath())
                return;

            DeleteFactorySettings(Registry.CurrentUser);
        }

        void DeleteMachineFactorySettings()
        {
            if (HasVsShellFolderPath())
                return;

            // Each root key is disposed once its settings have been handled.
            foreach (RegistryKey rootKey in RegistryStorage.GetSpecialSystemRootKeys(RegistryRootKeyKinds.Machine))
            {
                using (rootKey)
                    DeleteFactorySettings(rootKey);
            }
        }

        /// <summary>
        /// Example: a value of 6 gives 6 &amp; 4 = 4, so it is deleted; 3 gives 0, so it is kept. A
        /// missing or non-integer value becomes null and is deleted. DeleteValue with false does
        /// not throw when the value is absent.
        /// </summary>
        void DeleteFactorySettings(RegistryKey rootKey)
        {
            using RegistryKey baseKey = rootKey.OpenSubKey(NativeStrings.FactorySettingsPath, true);
            if (baseKey is null)
                return;

            bool keep = false;
            int? settings = baseKey.GetValue(NativeStrings.SettingsValueName) as int?;
            if (settings.HasValue && (settings.Value & 4) == 0)
                keep = true;

            if (!keep)
                baseKey.DeleteValue(NativeStrings.SettingsValueName, false);
        }

        /// <summary>
        /// Creates the folder first, since the access control tool is run on its path, then runs
        /// the tool with prefix, built path and suffix. Install traces any failure.
        /// </summary>
        void ConfigureTempDirectory()
        {
            string tempDirectoryPath = GetTempDirectoryPath();
            Directory.CreateDirectory(tempDirectoryPath);
            ProcessCapture.RunProcess(
                SystemTools.GetAccessControlToolPath(),
                ConfigureTempDirectoryArgumentsPrefix + CommandLine.Build(tempDirectoryPath) + TempDirectoryArgumentsSuffix);
        }

        /// <summary>
        /// Does not create or delete the folder. It only runs the tool with the unconfigure prefix.
        /// Uninstall traces any failure.
        /// </summary>
        void UnconfigureTempDirectory()
        {
            string tempDirectoryPath = GetTempDirectoryPath();
            ProcessCapture.RunProcess(
                SystemTools.GetAccessControlToolPath(),
                UnconfigureTempDirectoryArgumentsPrefix + CommandLine.Build(tempDirectoryPath) + TempDirectoryArgumentsSuffix);
        }

        /// <summary>
        /// Per-user folder that also holds the Installer subfolder SetupTrace logs to.
        /// </summary>
        static string GetTempDirectoryPath() => Path.Combine(Path.GetTempPath(), "Eazfuscator.NET");
    }
}
