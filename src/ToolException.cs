using System;

/// <summary>
/// Reports a tool that failed to run or finished with an error.
/// </summary>
sealed class ToolException : Exception
{
    public ToolException(string message)
        : base(message)
    {
    }

    public ToolException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
