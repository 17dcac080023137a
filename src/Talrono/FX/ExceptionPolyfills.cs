#nullable enable

using System;

namespace Talrono.FX
{
    /// <summary>
    /// Argument checks that .NET Framework lacks.
    /// </summary>
    public static class ExceptionPolyfills
    {
        public static void ThrowIfNull(object? argument, string? paramName)
        {
            if (argument is null)
                throw new ArgumentNullException(paramName);
        }
    }
}
