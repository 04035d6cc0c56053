using System;

namespace Ralmezo.OTS.Common.Exceptions.Connectors;

/// <summary>
/// Represents an exception that is thrown when a connector fails to connect to a trading venue.
/// </summary>
public class ConnectorConnectionException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectorConnectionException"/> class.
    /// </summary>
    public ConnectorConnectionException() : base("A critical error occurred while trying to connect to the venue.")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectorConnectionException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ConnectorConnectionException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectorConnectionException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">The exception that is the cause of the current exception. If the <paramref name="innerException"/> parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
    public ConnectorConnectionException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
