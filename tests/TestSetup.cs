using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Points the registry, the home folder, user settings and temporary files at a folder of this
/// test run before any test touches them.
/// </summary>
static class TestSetup
{
    public static string Root { get; private set; }

    [ModuleInitializer]
    internal static void Initialize()
    {
        Root = Path.Combine(Path.GetTempPath(), "devtools-tests-" + Guid.NewGuid().ToString("N"));
        foreach (var name in new[] { "registry", "home", "data", "tmp" })
            Directory.CreateDirectory(Path.Combine(Root, name));
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.SetEnvironmentVariable("HOME", Path.Combine(Root, "home"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
        Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(Root, "tmp"));
    }
}
