/*
 * Holds installer message texts as constants; the first is a composite format that takes the
 * architecture package as {0}.
 */
namespace Talrono.Eazfuscator.NET.Deployment.Installer.Resources
{
    /// <summary>
    /// The installer's resource strings.
    /// </summary>
    static class Strings
    {
        public const string ArchitecturePackage0DoesNotExist = "Architecture package {0} does not exist.";

        public const string ComponentCurrentlyLacksLoggingPowerShellSessionTranscripts = "The component currently lacks logging of PowerShell session transcripts.";
    }
}
