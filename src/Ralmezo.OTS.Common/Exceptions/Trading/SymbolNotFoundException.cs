namespace Ralmezo.OTS.Common.Exceptions.Trading;

/// <summary>
/// Exception thrown when a trading symbol cannot be found.
/// </summary>
public class SymbolNotFoundException : Exception
{
    /// <summary>
    /// The parameterless form gives a generic message that names no symbol.
    /// </summary>
    public SymbolNotFoundException() : base("The requested trading symbol could not be found.")
    {
    }

    public SymbolNotFoundException(string message) : base(message)
    {
    }

    public SymbolNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
