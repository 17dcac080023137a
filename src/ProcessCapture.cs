/*
 * Runs an external program to completion with no window, collecting its standard output and
 * standard error lines into one text. If the exit code is zero, that text is returned. Any other
 * exit code throws an exception whose message is the program's file name followed by the output.
 * Before that, a leading "Fatal error: " is removed and the trailing dots, spaces and line breaks
 * are replaced by a single period.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

/// <summary>
/// Provides utility methods aimed to start a process.
/// </summary>
static class ProcessCapture
{
    public static string RunProcess(string fileName, string arguments)
    {
        var builder = new StringBuilder();

        using var proc = new Process()
        {
            StartInfo =
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true,
                StandardErrorEncoding = Encoding.Default,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.Default
            }
        };

        // A null Data value marks the end of a stream, so it is skipped to avoid adding an empty
        // line.
        void receivedOutput(object sender, DataReceivedEventArgs evt)
        {
            if (evt.Data is null)
                return;

            // Both streams call this on their own threads.
            lock (builder)
                builder.AppendLine(evt.Data);
        }

        proc.StartInfo.FileName = fileName;
        proc.StartInfo.Arguments = arguments;
        proc.ErrorDataReceived += receivedOutput;
        proc.OutputDataReceived += receivedOutput;

        try
        {
            proc.Start();
        }
        catch (Exception ex)
        {
            // The original exception is kept as the inner exception, and the message names the
            // program.
            throw new Exception($"Process \"{fileName}\" start failure.", ex);
        }

        // Asynchronous reading can only begin after Start. Draining both pipes this way keeps the
        // child from blocking on a full buffer while WaitForExit waits.
        proc.BeginErrorReadLine();
        proc.BeginOutputReadLine();
        proc.WaitForExit();

        var exitCode = proc.ExitCode;
        if (exitCode != 0)
        {
            var output = builder.ToString();

            output = RemoveCommandPrefixFromStartOfOutput(output, "Fatal error: ");
            var message = output;

            // Example: fileName C:\tools\x.exe with output "Fatal error: bad input.\r\n" gives
            // "x.exe: bad input.". Empty output gives just "x.exe.".
            output = Path.GetFileName(fileName);
            if (message.Length > 0)
                output += ": " + message;

            output = output.TrimEnd('.', ' ', '\r', '\n') + '.';

            throw new Exception(output);
        }

        return builder.ToString();
    }

    static string RemoveCommandPrefixFromStartOfOutput(string s, string prefix)
    {
        // The match is case-insensitive, and only one occurrence at the very start is removed.
        if (s.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
            s = s.Substring(prefix.Length);

        return s;
    }
}
