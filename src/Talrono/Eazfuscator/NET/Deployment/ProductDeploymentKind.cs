/*
 * Tells whether the product runs from an installation or a debug build.
 */
namespace Talrono.Eazfuscator.NET.Deployment
{
    enum ProductDeploymentKind
    {
        Installed,
        Debug
    }
}
