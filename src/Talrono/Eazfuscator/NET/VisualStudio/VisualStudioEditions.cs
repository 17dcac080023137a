/*
 * Defines an enumeration of Visual Studio editions with one member, All.
 */
namespace Talrono.Eazfuscator.NET.VisualStudio
{
    enum VisualStudioEditions
    {
        All
    }
}
