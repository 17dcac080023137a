/*
 * Tests the helpers that run external tools and resolve toolsets. Process capture is checked for
 * output, failure messages and draining both streams. The deployment-CLI wrapper runs against a
 * stub that logs its arguments to "<tool>.calls". The PowerShell runner runs through a stub shell.
 * The tests also pin tool lookup with architecture fallback, product identifier formats, the
 * empty-version check and runtime detection. They call /bin/sh, chmod and seq, so they need a
 * Unix-like host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class InstallerHelpersTests
{
    /// <summary>
    /// Used as both versions given to every toolset finder built here.
    /// </summary>
    static readonly Version V1 = new Version(1, 0);

    static string Stubs
    {
        get
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until a stubs folder with a powershell stub appears.
            // TrimEnd is needed because the base directory ends in '/', and "a/b/" would otherwise
            // yield "a/b" instead of "a". With no stubs folder, the walk ends at null and throws.
            while (!File.Exists(Path.Combine(dir, "stubs", "powershell")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return Path.Combine(dir, "stubs");
        }
    }

    static string NewFolder(string name)
    {
        // The "N" GUID suffix (32 hex digits, no hyphens) gives every call its own folder, so
        // tests and repeated runs never share one.
        var dir = Path.Combine(TestSetup.Root, name + "-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A toolset root whose deployment CLI (under its hidden name) is the given file.</summary>
    static ProcessCommand CommandWithTool(string source, out string tool)
    {
        var root = NewFolder("toolset");
        // The tool must carry the file name the finder looks for, which comes from the string
        // table.
        tool = Path.Combine(root, StringTable.GetString(-1652477542));
        File.Copy(source, tool);
        // A copied file may lose its execute bit; waiting ensures chmod finished before the tool
        // is run.
        Process.Start("chmod", "+x " + tool).WaitForExit();
        // Only X86 is mapped; the finder rejects a map without X86.
        var map = new Dictionary<Architecture, string> { [Architecture.X86] = root };
        return new ProcessCommand(new ToolsetConfigurationFinder(map, V1, "p", V1, null));
    }

    [Fact]
    public void RunProcessReturnsOutputAndReportsFailure()
    {
        Assert.Equal("out" + Environment.NewLine, ProcessCapture.RunProcess("/bin/sh", "-c \"echo out\""));
        var ex = Assert.Throws<Exception>(() => ProcessCapture.RunProcess("/bin/sh", "-c \"echo 'Fatal error: bad input.' >&2; exit 3\""));
        // On failure the message is rebuilt from stderr: the "Fatal error: " prefix is dropped and
        // the program's file name is put in front. The exit code does not appear.
        Assert.Equal("sh: bad input.", ex.Message);
        // Both streams at once: no line is lost.
        var both = ProcessCapture.RunProcess("/bin/sh", "-c \"seq 50000 & seq 50000 >&2; wait\"");
        // 50000 lines on each stream must come back as 100000 in total, so both streams end up in
        // the returned text.
        Assert.Equal(100000, both.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);
    }

    [Fact]
    public void ProcessCommandHandsEachCommandItsArguments()
    {
        var command = CommandWithTool(Path.Combine(Stubs, "deployment-cli"), out var tool);
        command.RootDirectory = "/rt";
        command.ReleaseChannel = "beta";
        command.SetQuiet(true);
        command.SetVerbose(true);
        command.SetNoColor(true);
        var dir = NewFolder("app");
        // Deleting the fresh folder means only Install can make it exist again.
        Directory.Delete(dir);

        command.Install(dir, true, 2, default);
        Assert.True(Directory.Exists(dir));
        command.Inspect(true, default);
        command.Info(3, default);
        command.Uninstall(dir, default);
        Assert.False(Directory.Exists(dir));

        // The global options appear only in the install and uninstall lines; inspect and info get
        // none. Every call ends with "--" and an empty quoted argument.
        var flags = "[--no-logo][--verbose][s-1652477665][--root-directory=/rt][--release-channel=beta]";
        Assert.Equal(new[]
        {
            $"[install][{dir}]{flags}[s-1652477617][--][\"\"]",
            "[inspect][--include-prereleases][--][\"\"]",
            "[info][3][--][\"\"]",
            $"[uninstall][{dir}]{flags}[--][\"\"]",
        }, File.ReadAllLines(tool + ".calls"));
    }

    [Fact]
    public void ProcessCommandReportsFailureAndRefusesBadConcurrency()
    {
        var command = CommandWithTool(Path.Combine(Stubs, "deployment-cli"), out _);
        var dir = Path.Combine(TestSetup.Root, "missing");
        // Unlike ProcessCapture, the tool's own stderr line, including "Fatal error:", becomes the
        // message.
        var ex = Assert.Throws<ToolException>(() => command.Uninstall(dir, default));
        Assert.Equal($"Fatal error: no installation in '{dir}'.", ex.Message);
        // A third argument of 4 is refused before anything runs, while 2 was accepted above.
        Assert.Throws<ArgumentOutOfRangeException>(() => command.Install(dir, true, 4, default));

        // Both streams at once: no line is lost from the details.
        var script = Path.Combine(NewFolder("chatty"), "chatty.sh");
        File.WriteAllText(script, "#!/bin/sh\nseq 50000 & seq 50000 >&2; wait; exit 1\n");
        // The script writes 50000 lines to each stream and then exits with 1. Every line must
        // reach the exception message, which is split here on a separator from the string table.
        ex = Assert.Throws<ToolException>(() => CommandWithTool(script, out _).Inspect(false, default));
        Assert.Equal(100000, ex.Message.Split(new[] { StringTable.GetString(-1652477896) }, StringSplitOptions.RemoveEmptyEntries).Length);
    }

    [Fact]
    public void ProcessCommandKillsTheToolWhenCancelled()
    {
        var script = Path.Combine(NewFolder("sleeper"), "sleep.sh");
        File.WriteAllText(script, "#!/bin/sh\nexec sleep 30\n");
        var command = CommandWithTool(script, out _);
        // Cancels after 500 ms. The 20-second bound lies well below the stub's 30-second sleep, so
        // passing means the process was killed rather than waited for.
        using var cts = new CancellationTokenSource(500);
        var watch = Stopwatch.StartNew();
        Assert.Throws<OperationCanceledException>(() => command.Inspect(false, cts.Token));
        Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20));
    }

    [Fact]
    public async Task ProcessRunnerRunsAScriptThroughPowerShell()
    {
        var shell = new WindowsPowerShell(Stubs, Path.Combine(Stubs, "powershell"));
        // The script is fed to the shell as input, and its exit code becomes the result.
        Assert.Equal(7, ProcessRunner.RunWithInput(shell, "$x = 3 + 4\nexit $x\n", new ProcessOptions()));
        Assert.Equal(4, await ProcessRunner.RunWithInputAsync(shell, "exit 4", new ProcessOptions(), default));
        Assert.Throws<NotImplementedException>(() => ProcessRunner.RunWithInput(shell, "exit 0", new ProcessOptions { HasLogFile = true }));
    }

    [Fact]
    public void FindToolForFallsBack()
    {
        string x86 = NewFolder("x86"), x64 = NewFolder("x64"), other = NewFolder("other");
        File.WriteAllText(Path.Combine(x64, "t"), "");
        File.WriteAllText(Path.Combine(x86, "u"), "");
        File.WriteAllText(Path.Combine(other, "f"), "");
        var fallback = new ToolsetConfigurationFinder(new Dictionary<Architecture, string> { [Architecture.X86] = other }, V1, "p", V1, null);
        var map = new Dictionary<Architecture, string> { [Architecture.X86] = x86, [Architecture.X64] = x64, [Architecture.Arm64] = NewFolder("arm") };
        var finder = new ToolsetConfigurationFinder(map, V1, "p", V1, fallback);

        // Arm64's folder is empty, so the lookup falls back to x64.
        Assert.Equal(Path.Combine(x64, "t"), finder.FindToolFor("t", Architecture.Arm64));
        // x64 lacks "u", so the lookup falls back to x86.
        Assert.Equal(Path.Combine(x86, "u"), finder.FindToolFor("u", Architecture.X64));
        // "f" is in none of this finder's folders, so the fallback finder's x86 folder supplies
        // it.
        Assert.Equal(Path.Combine(other, "f"), finder.FindToolFor("f", Architecture.X64));
        // When no folder has the tool, the X86 path is returned anyway, without checking that the
        // file exists.
        Assert.Equal(Path.Combine(x86, "g"), finder.FindToolFor("g", Architecture.X86));
        map.Remove(Architecture.X86);
        // Without an X86 entry the finder cannot be built.
        Assert.Throws<ArgumentException>(() => new ToolsetConfigurationFinder(map, V1, "p", V1, null));
    }

    [Fact]
    public void ProductIdentifierForms()
    {
        var v = new Version(1, 2);
        // The product family's id is the installer's namespace less its last two parts.
        var family = typeof(Talrono.Eazfuscator.NET.Deployment.Installer.ProductInstaller).Namespace.Replace(".Deployment.Installer", "");
        Assert.Equal("3.1.Version", ProductIdentifier.ResolveProduct(family));
        // The ".Internal" family form adds the version and ".Dev".
        Assert.Equal("3.1.Version.1.2.Dev", ProductIdentifier.ResolveProductVersion(family + ".Internal", v));
        Assert.Equal("3.Version.1.2", ProductIdentifier.ResolveProductVariant(family, v, "major-inverted"));
        // An unknown family with an empty variant gives the family, a dot and the version.
        Assert.Equal(family + "X.1.2", ProductIdentifier.ResolveProductVariant(family + "X", v, ""));
        // A null family gives the version alone, and a null product (next line) gives null.
        Assert.Equal("1.2", ProductIdentifier.ResolveProductVersion(null, v));
        Assert.Null(ProductIdentifier.ResolveProduct(null));
        // An unrecognised variant name throws FormatException.
        Assert.Throws<FormatException>(() => ProductIdentifier.ResolveProductVariant("x", v, "other"));
    }

    [Fact]
    public void IsEmptyVersionBranches()
    {
        Assert.True(FrameworkVersions.IsEmptyVersion(null));
        Assert.False(FrameworkVersions.IsEmptyVersion(new Version(4, 0, 1, 2)));
        Assert.True(FrameworkVersions.IsEmptyVersion(new Version(4, 8)));
        Assert.True(FrameworkVersions.IsEmptyVersion(new Version(4, 5, 1)));
        Assert.False(FrameworkVersions.IsEmptyVersion(new Version(4, 0, 30319)));
    }

    [Fact]
    public void RuntimeDetectorFindsNothingOffWindows() => Assert.Null(RuntimeDetector.GetRuntimeInfo());
}
