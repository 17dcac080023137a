namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Thrown when a switch expression matches none of its arms (.NET Framework lacks it).
    /// </summary>
    sealed class SwitchExpressionException : InvalidOperationException
    {
        public SwitchExpressionException(object unmatchedValue)
            : base("Non-exhaustive switch expression failed to match its input. Unmatched value was " + unmatchedValue + ".")
        {
        }
    }
}
