namespace Talrono.Eazfuscator.NET.Deployment.Installer
{
    /// <summary>
    /// Options of a <see cref="SchemeContext"/>.
    /// </summary>
    enum SchemeContextOptions
    {
        None
    }
}
