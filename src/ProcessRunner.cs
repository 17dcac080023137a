#nullable enable

using Talrono.Eazfuscator.NET.Deployment.Installer.Resources;
using Talrono.FX;
using Talrono.FX.Diagnostics;
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

static class ProcessRunner
{
    /// <summary>
    /// Executes the PowerShell script.
    /// </summary>
    /// <param name="executor">The PowerShell executable.</param>
    /// <param name="script">The script to execute.</param>
    /// <param name="settings">The PowerShell settings.</param>
    public static int RunWithInput(
        ICommand executor,
        string script,
        ProcessOptions settings)
    {
        ExceptionPolyfills.ThrowIfNull(executor, nameof(executor));
        ExceptionPolyfills.ThrowIfNull(script, nameof(script));

        using var proc = CreateProcess(executor, settings);
        proc.Start();

        var stdin = proc.StandardInput;
        // The script's text goes in as is: "-command -" reads commands from stdin.
        stdin.Write(script);
        // Closing stdin ends the input that "-command -" reads. Without it the shell waits for
        // more and WaitForExit never returns.
        stdin.Close();

        proc.WaitForExit();
        return proc.ExitCode;
    }

    /// <summary>
    /// Executes the PowerShell script asynchronously.
    /// </summary>
    /// <param name="executor">The PowerShell executable.</param>
    /// <param name="script">The script to execute.</param>
    /// <param name="settings">The PowerShell settings.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public static async Task<int> RunWithInputAsync(
        ICommand executor,
        string script,
        ProcessOptions settings,
        CancellationToken cancellationToken)
    {
        ExceptionPolyfills.ThrowIfNull(executor, nameof(executor));
        ExceptionPolyfills.ThrowIfNull(script, nameof(script));

        using var proc = CreateProcess(executor, settings);
        proc.Start();

        var stdin = proc.StandardInput;
        await stdin.WriteAsync(script).ConfigureAwait(false);
        // Flushed before Close so the whole script is written before input ends.
        await stdin.FlushAsync().ConfigureAwait(false);
        stdin.Close();

        await proc.WaitForExitAsync(cancellationToken).ConfigureAwait(false);
        return proc.ExitCode;
    }

    static Process CreateProcess(ICommand executor, ProcessOptions? settings)
    {
        // Null settings are accepted. Settings that ask for a log file are rejected before any
        // process starts.
        if (settings is not null)
        {
            if (settings.HasLogFile)
                throw new NotImplementedException(Strings.ComponentCurrentlyLacksLoggingPowerShellSessionTranscripts);
        }

        var proc = new Process();
        proc.StartInfo.FileName = executor.GetExecutableFixedPath(executor.RelativePath);
        proc.StartInfo.Arguments =
            "-windowstyle minimized " +
            "-executionpolicy bypass " +
            "-inputformat text " +
            "-outputformat text " +
            "-command -";
        // Redirecting stdin requires shell execution to be off.
        proc.StartInfo.UseShellExecute = false;
        proc.StartInfo.CreateNoWindow = true;
        proc.StartInfo.RedirectStandardInput = true;
        return proc;
    }

    /// <summary>
    /// Escapes the PowerShell command.
    /// </summary>
    /// <param name="cmd">The command.</param>
    public static string EscapeCommand(string? cmd)
    {
        if (cmd is null)
            return DefaultArgument();

        // Wraps the text in a braced block on its own lines and backtick-escapes ", $ and `. For
        // example, a"$b becomes {, a`"`$b, } on three lines. Null gives the empty block "{ }".
        var sb = new StringBuilder("{");
        sb.AppendLine();

        foreach (var ch in cmd)
        {
            switch (ch)
            {
                case '\"':
                case '$':
                case '`':
                    sb.Append('`');
                    break;
            }

            sb.Append(ch);
        }

        return sb.AppendLine().Append("}").ToString();
    }

    public static string DefaultArgument() => "{ }";
}
