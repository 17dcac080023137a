namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// Gives access to the schemes that are registered on the machine.
    /// </summary>
    sealed class SchemeContext
    {
        readonly SchemeContextOptions m_Options;

        public SchemeContext(SchemeContextOptions options)
        {
            m_Options = options;
        }

        public SchemeCatalog GetCatalog() => new SchemeCatalog();
    }
}
