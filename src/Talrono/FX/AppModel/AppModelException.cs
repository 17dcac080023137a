using System;

namespace Talrono.FX.AppModel;

/// <summary>
/// Represents errors that occur within <c>Talrono.FX.AppModel</c> <see href="https://www.nuget.org/packages/Talrono.FX.AppModel.Information">NuGet module</see>.
/// </summary>
public class AppModelException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AppModelException"/> class.
    /// </summary>
    public AppModelException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AppModelException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public AppModelException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AppModelException"/> class with a specified error message
    /// and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference
    /// (<c>Nothing</c> in Visual Basic) if no inner exception is specified.</param>
    public AppModelException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
