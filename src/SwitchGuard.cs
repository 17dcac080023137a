/*
 * Raises SwitchExpressionException carrying the value that no switch arm matched.
 */
using System.Runtime.CompilerServices;

sealed class SwitchGuard
{
    internal static void ThrowUnmatched(object value)
    {
        throw new SwitchExpressionException(value);
    }
}
