/*
 * Hands out shared Version objects for the .NET Framework releases 1.0 through 4.8.1, each built
 * on first request and cached in its own static field for later calls. AllVersions walks them in
 * ascending release order, and Minimum and Latest return the first and last entries of that order.
 * Two helpers sit beside them: one classifies a version as empty, and one turns a version into
 * text while passing null through as null.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

static class FrameworkVersions
{
    static Version? s_v1_0;
    static Version? s_v1_1;
    static Version? s_v2_0;
    static Version? s_v3_0;
    static Version? s_v3_5;
    static Version? s_v4_0;
    static Version? s_v4_5;
    static Version? s_v4_5_1;
    static Version? s_v4_5_2;
    static Version? s_v4_6;
    static Version? s_v4_6_1;
    static Version? s_v4_6_2;
    static Version? s_v4_7;
    static Version? s_v4_7_1;
    static Version? s_v4_7_2;
    static Version? s_v4_8;
    static Version? s_v4_8_1;

    public static bool IsEmptyVersion(
        [NotNullWhen(returnValue: false)] Version? version)
    {
        if (version is null)
            return true;

        if (version.Revision != -1)
            return false;

        return version.Build == -1 || version.Build < 10;
    }

    /// <summary>
    /// NotNullIfNotNull tells the compiler that the result is non-null whenever the argument is
    /// non-null.
    /// </summary>
    [return: NotNullIfNotNull(nameof(version))]
    public static string? VersionToString(Version? version)
    {
        if (version is null)
            return null;

        return version.ToString();
    }

    /// <summary>
    /// The first call stores the new Version in the field through ??=, and later calls return that
    /// stored object.
    /// </summary>
    public static Version Net10() => s_v1_0 ??= new Version(1, 0);
    public static Version Net11() => s_v1_1 ??= new Version(1, 1);
    public static Version Net20() => s_v2_0 ??= new Version(2, 0);
    public static Version Net30() => s_v3_0 ??= new Version(3, 0);
    public static Version Net35() => s_v3_5 ??= new Version(3, 5);
    public static Version Net40() => s_v4_0 ??= new Version(4, 0);
    public static Version Net45() => s_v4_5 ??= new Version(4, 5);
    public static Version Net451() => s_v4_5_1 ??= new Version(4, 5, 1);
    public static Version Net452() => s_v4_5_2 ??= new Version(4, 5, 2);
    public static Version Net46() => s_v4_6 ??= new Version(4, 6);
    public static Version Net461() => s_v4_6_1 ??= new Version(4, 6, 1);
    public static Version Net462() => s_v4_6_2 ??= new Version(4, 6, 2);
    public static Version Net47() => s_v4_7 ??= new Version(4, 7);
    public static Version Net471() => s_v4_7_1 ??= new Version(4, 7, 1);
    public static Version Net472() => s_v4_7_2 ??= new Version(4, 7, 2);
    public static Version Net48() => s_v4_8 ??= new Version(4, 8);
    public static Version Net481() => s_v4_8_1 ??= new Version(4, 8, 1);

    /// <summary>
    /// The sequence is produced lazily, so each accessor runs only when enumeration reaches it. The
    /// order is ascending, from 1.0 up to 4.8.1.
    /// </summary>
    public static IEnumerable<Version> AllVersions()
    {
        yield return Net10();
        yield return Net11();
        yield return Net20();
        yield return Net30();
        yield return Net35();
        yield return Net40();
        yield return Net45();
        yield return Net451();
        yield return Net452();
        yield return Net46();
        yield return Net461();
        yield return Net462();
        yield return Net47();
        yield return Net471();
        yield return Net472();
        yield return Net48();
        yield return Net481();
    }

    public static Version Minimum() => Net10();

    public static Version Latest() => Net481();
}
