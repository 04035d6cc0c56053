namespace Ralmezo.OTS.Common.Exceptions.Trading;

/// <summary>
/// Exception thrown when an asset cannot be found.
/// </summary>
public class AssetNotFoundException : Exception
{
    /// <summary>
    /// The parameterless form gives a generic message that names no asset.
    /// </summary>
    public AssetNotFoundException() : base("The requested asset could not be found in the system.")
    {
    }

    public AssetNotFoundException(string message) : base(message)
    {
    }

    public AssetNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
