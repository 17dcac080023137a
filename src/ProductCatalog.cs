using System;
using System.Collections.Generic;

static class ProductCatalog
{
    /// <summary>
    /// One detector for every kind with every edition that has a name; the others are skipped.
    /// </summary>
    public static IEnumerable<InstallationDetector> GetProducts(ProductKinds kinds)
    {
        var result = new List<InstallationDetector>();
        foreach (InstallationKind kind in Enum.GetValues(typeof(InstallationKind)))
        {
            foreach (PlatformKind platform in Enum.GetValues(typeof(PlatformKind)))
            {
                try
                {
                    result.Add(new InstallationDetector(kind, platform));
                }
                catch (NotSupportedException)
                {
                    // An edition without a name has no installation of this kind.
                }
            }
        }
        return result;
    }
}
