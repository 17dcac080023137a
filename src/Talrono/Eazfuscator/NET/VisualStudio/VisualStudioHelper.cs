namespace Talrono.Eazfuscator.NET.VisualStudio
{
    static class VisualStudioHelper
    {
        /// <summary>
        /// The full IDE's process name: the locators' default executable name.
        /// </summary>
        public static string DevEnvProcessName => StringTable.GetString(-1652479558);
    }
}
