#nullable enable

using System.Runtime.InteropServices;

/// <summary>
/// Finds the file of a tool for an architecture.
/// </summary>
interface ILocator
{
    string FindToolFor(string tool, Architecture? architecture);
}
