using Volo.Abp;
using Microsoft.Extensions.Logging;

namespace Ralmezo.OTS.Common.Exceptions.Connectors;

/// <summary>
/// Represents an exception that is thrown when attempting to use a connector for a venue
/// but no specific connector type has been registered for that venue.
/// </summary>
public class ConnectorNotRegisteredException : BusinessException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectorNotRegisteredException"/> class.
    /// </summary>
    /// <param name="venueId">The ID of the venue for which no connector type is registered.</param>
    public ConnectorNotRegisteredException(Guid venueId)
        : base("OTS:00101", $"No connector type has been registered for the venue with ID '{venueId}'. Please check the module configuration.", logLevel: LogLevel.Warning)
    {
        // The venue id is also kept in Data, so it can be read without parsing the message.
        this.WithData("VenueId", venueId);
    }
}
