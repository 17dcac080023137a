/*
 * Composes a dotted product identifier from a product id, an optional version and an optional
 * encoding. The two shorter overloads pass null for the missing arguments down to
 * ResolveProductVariant. Ids in the fixed product family are replaced by a fixed token, and the
 * internal id also gets a "Dev" suffix. Null or empty parts are dropped before the rest are joined
 * with dots.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

static class ProductIdentifier
{
    [return: NotNullIfNotNull("productId")]
    public static string ResolveProduct(string productId) => ResolveProductVersion(productId, null);

    [return: NotNullIfNotNull("productId"), NotNullIfNotNull("version")]
    public static string ResolveProductVersion(string productId, Version version) => ResolveProductVariant(productId, version, null);

    [return: NotNullIfNotNull("productId"), NotNullIfNotNull("version")]
    public static string ResolveProductVariant(string productId, Version version, string encoding)
    {
        // Null and empty encodings mean the same default; "major-inverted" is the only other value
        // accepted, and anything else throws FormatException.
        switch (encoding)
        {
            case null:
            case "":
                encoding = null;
                break;
            case "major-inverted":
                break;
            default:
                throw new FormatException();
        }

        if (productId == null && version == null)
            return null;

        // For an id outside the family the id itself is kept. For the internal id the result is
        // "3.1.Version", then the version text if any, then "Dev".
        return string.Join(".", new[]
        {
            AppendProductVersion(productId, encoding) ?? productId,
            FrameworkVersions.VersionToString(version),
            GetServicingBranch(productId)
        }.Where(i => !string.IsNullOrEmpty(i)));
    }

    private static string AppendProductVersion(string productId, string encoding)
    {
        if (productId == null)
            return null;

        if (IsProductFamily(productId, "Talrono.Eazfuscator.NET"))
        {
            if (encoding == "major-inverted")
                return "3.Version";
            else
                return "3.1.Version";
        }

        return null;
    }

    private static bool IsProductFamily(string productId, string prefix)
    {
        if (productId == null)
            return false;

        if (!productId.StartsWith(prefix, StringComparison.Ordinal))
            return false;

        var length = prefix.Length;
        // Requires an exact match or a '.' after the prefix, so "Talrono.Eazfuscator.NETX" is
        // not in the family.
        if (productId.Length != length)
        {
            if (productId[length] != '.')
                return false;
        }

        return true;
    }

    private static string GetServicingBranch(string productId)
    {
        if (productId == "Talrono.Eazfuscator.NET.Internal")
            return "Dev";

        return null;
    }

    /// <summary>
    /// True only for the exact internal id, not for other members of its family.
    /// </summary>
    public static bool IsStandardProduct(string productId)
    {
        return productId == "Talrono.Eazfuscator.NET.Internal";
    }
}
