/*
 * Builds command lines for a deployment CLI, runs it as a hidden child process and turns a failed
 * run into a ToolException. Each public command (Install, Uninstall, Inspect, Info) starts a list
 * with the verb and any positional value. It then appends option groups taken from the instance's
 * flags and properties, ends with a separator pair and hands the list to Run. Run asks the locator
 * for the executable that matches the architecture, merges stdout and stderr into one buffer and
 * waits for exit, killing the process if cancellation is requested. Each command reads the
 * settings at the moment it is called, so set them before calling it.
 */
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using Talrono.FX;
using Talrono.FX.Diagnostics;

/// <summary>
/// A utility that encapsulates a raw process invocation of
/// the deployment CLI.
/// </summary>
sealed class ProcessCommand : CommandBase
{
    public ProcessCommand(ILocator locator)
    {
        this.locator = locator;
        // Defaults to the host OS architecture; SetArchitecture can replace it before Run uses it
        // to locate the tool.
        this.architecture = RuntimeInformation.OSArchitecture;
    }

    readonly ILocator locator;
    Architecture architecture;
    /// <summary>
    /// These flags default to false and only affect AppendIncludeGlobalArguments, which Install and
    /// Uninstall call but Inspect and Info never do.
    /// </summary>
    bool quiet;
    bool verbose;
    bool noColor;

    public ILocator GetLocator() => this.locator;

    public Architecture GetArchitecture() => this.architecture;

    public void SetArchitecture(Architecture value) => this.architecture = value;

    public bool GetQuiet() => this.quiet;

    public void SetQuiet(bool value) => this.quiet = value;

    public bool GetVerbose() => this.verbose;

    public void SetVerbose(bool value) => this.verbose = value;

    public bool GetNoColor() => this.noColor;

    public void SetNoColor(bool value) => this.noColor = value;

    /// <summary>
    /// Both are read by AppendLocationArguments when Install or Uninstall runs; a null or empty
    /// value leaves the matching option out.
    /// </summary>
    public string RootDirectory { get; set; }
    public string ReleaseChannel { get; set; }

    public void Install(
        string directoryPath,
        bool includePrereleases,
        int? concurrency,
        CancellationToken cancellationToken)
    {
        if (directoryPath == null)
            throw new ArgumentNullException(nameof(directoryPath));

        // A given concurrency must lie in 1..3, so 0 or 4 throws before any process starts; null
        // skips the check.
        if (concurrency != null)
        {
            if (concurrency < 1)
                throw new ArgumentOutOfRangeException(nameof(concurrency));
            if (concurrency > 3)
                throw new ArgumentOutOfRangeException(nameof(concurrency));
        }

        var args = new List<string>(capacity: 2)
        {
            "install", directoryPath
        };

        // Option order follows the call order: verb and path, global flags, location, pack
        // download options, then the separator.
        AppendIncludeGlobalArguments(args);
        AppendLocationArguments(args, directoryPath);
        // Concurrency reaches the command line only when includePrereleases is true; otherwise it
        // is checked but not passed on.
        AppendPackDownloadArguments(args, includePrereleases, concurrency);
        AppendUserArgumentSeparator(args);

        Run(args, cancellationToken);
    }

    public void Uninstall(string directoryPath, CancellationToken cancellationToken)
    {
        if (directoryPath == null)
            throw new ArgumentNullException(nameof(directoryPath));

        var args = new List<string>(capacity: 2)
        {
            "uninstall", directoryPath
        };

        AppendIncludeGlobalArguments(args);
        AppendLocationArguments(args, directoryPath);
        AppendUserArgumentSeparator(args);

        Run(args, cancellationToken);
    }

    public void Inspect(bool includePrereleases, CancellationToken cancellationToken)
    {
        var args = new List<string>(capacity: 1)
        {
            "inspect"
        };

        // Inspect never passes a concurrency, so with prereleases on it always gets the plain
        // --include-prereleases flag.
        AppendPackDownloadArguments(args, includePrereleases, concurrency: null);
        AppendUserArgumentSeparator(args);

        Run(args, cancellationToken);
    }

    public void Info(int? itemsLimit, CancellationToken cancellationToken)
    {
        var args = new List<string>(capacity: 1)
        {
            "info"
        };

        // The limit is formatted with the invariant culture so the text does not depend on the
        // current culture; a null limit adds nothing.
        if (itemsLimit.HasValue)
            args.Add(itemsLimit.Value.ToString(NumberFormatInfo.InvariantInfo));

        AppendUserArgumentSeparator(args);

        Run(args, cancellationToken);
    }

    /// <summary>
    /// Includes the optional global arguments that are used to discriminate
    /// the invocation of a tool itself.
    /// </summary>
    /// <param name="args">Arguments.</param>
    void AppendIncludeGlobalArguments(IList<string> args)
    {
        if (GetQuiet())
            args.Add("--no-logo");

        if (GetVerbose())
            args.Add("--verbose");

        if (GetNoColor())
            args.Add(StringTable.GetString(-1652477665));
    }

    /// <summary>
    /// Includes the optional arguments that define the location of the installation.
    /// Used by 'install' and 'uninstall' commands.
    /// </summary>
    /// <param name="args">Arguments.</param>
    /// <param name="directoryPath">The installation directory path.</param>
    void AppendLocationArguments(IList<string> args, string directoryPath)
    {
        var installationRootPath = this.RootDirectory;
        // An empty RootDirectory counts the same as null and skips the root option.
        if (!string.IsNullOrEmpty(installationRootPath))
        {
            // The root directory is passed only when RootDirectory is set and the path lacks this
            // suffix.
            if (!directoryPath.EndsWith(StringTable.GetString(-1652477695), StringComparison.OrdinalIgnoreCase))
            {
                args.Add("--root-directory=" + installationRootPath);
            }
        }

        var releaseChannel = this.ReleaseChannel;
        if (!string.IsNullOrEmpty(releaseChannel))
        {
            args.Add("--release-channel=" + releaseChannel);
        }
    }

    /// <summary>
    /// Single place to define highly reusable arguments for Download Pack (dp) command.
    /// </summary>
    /// <param name="args">Arguments.</param>
    /// <param name="includePrereleases">Surface prerelease editions.</param>
    /// <param name="concurrency">Downloading concurrency, or <c>null</c>.</param>
    static void AppendPackDownloadArguments(
        IList<string> args,
        bool includePrereleases,
        int? concurrency)
    {
        if (includePrereleases)
        {
            // With prereleases on, a concurrency value selects a formatted option that carries the
            // number instead of the plain flag, so --include-prereleases appears only when
            // concurrency is null.
            if (concurrency.HasValue)
                args.Add(string.Format(CultureInfo.InvariantCulture, StringTable.GetString(-1652477617), concurrency.Value));
            else
                args.Add("--include-prereleases");
        }
    }

    /// <summary>
    /// Appends the trailing arguments shared by all commands.
    /// </summary>
    /// <param name="args">Arguments.</param>
    private static void AppendUserArgumentSeparator(IList<string> args)
    {
        args.Add("--");
        // After the separator, a literal pair of double-quote characters is added as one more
        // argument.
        args.Add(@"""""");
    }

    void Run(IEnumerable<string> args, CancellationToken cancellationToken)
    {
        // The executable depends on the architecture, so a value set through SetArchitecture
        // changes which tool runs.
        var fileName = GetLocator().FindToolFor(StringTable.GetString(-1652477542), GetArchitecture());

        ProcessStartInfo psi = new ProcessStartInfo(fileName)
        {
            UseShellExecute = false,
            WindowStyle = ProcessWindowStyle.Hidden,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };

        psi.Arguments = CommandLine.Build(args);

        // Checked before starting so that an already cancelled token never launches a process.
        cancellationToken.ThrowIfCancellationRequested();

        // Both streams append into this one buffer; their handlers can run on different threads,
        // hence the lock in OnProcessDataReceived.
        var collected = new StringBuilder();
        int exitCode;

        try
        {
            using (var p = Process.Start(psi) ?? throw new InvalidOperationException(StringTable.GetString(-1652477557)))
            {
                p.OutputDataReceived += OnProcessDataReceived;
                p.ErrorDataReceived += OnProcessDataReceived;
                // Asynchronous reads start before WaitForExit so the child cannot stall on a full
                // output pipe while this thread waits.
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();

                void OnProcessDataReceived(object sender, DataReceivedEventArgs e) { lock (collected) collected.AppendLine(e.Data); }

                // Disposing the registration after exit stops a later cancellation from calling
                // Kill on the finished process.
                using (cancellationToken.Register(p.Kill))
                {
                    p.WaitForExit();
                    exitCode = p.ExitCode;
                }
            }
        }
        catch (Exception ex) when (!ex.IsControlFlowException())
        {
            // Failures to start, read or wait are wrapped with the tool's file name and the
            // original exception as the inner one; exceptions for which IsControlFlowException is
            // true pass through unchanged.
            throw new ToolException(string.Format(
                StringTable.GetString(-1652477451),
                fileName), ex);
        }

        // A process killed by cancellation may exit nonzero; checking here first reports the
        // cancellation instead of a tool failure.
        cancellationToken.ThrowIfCancellationRequested();

        // On exit code 0 the collected output is discarded and nothing is returned.
        if (exitCode != 0)
        {
            // Line endings are normalized in steps: "a\r\nb\rc" becomes "a\nb\nc" after the first
            // two replacements, and the later table-driven replacements then rewrite each newline
            // for the message.
            string details =
                collected
                .ToString()
                .Trim()
                .Replace("\r\n", "\n")
                .Replace('\r', '\n')
                .Replace(StringTable.GetString(-1652477503), "\n")
                .Replace("\n", StringTable.GetString(-1652477896))
                .Replace(StringTable.GetString(-1652477897), StringTable.GetString(-1652477896));

            // If Nullify returns null for the details, the message falls back to a format built
            // from the file name and exit code.
            string message = details.Nullify() ?? string.Format(StringTable.GetString(-1652477907), fileName, exitCode);
            throw new ToolException(message);
        }
    }
}
