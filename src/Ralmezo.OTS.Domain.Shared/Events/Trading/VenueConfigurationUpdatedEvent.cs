/*
 * Event payload named OTS.VenueConfiguration.Updated on the ABP event bus, which identifies a
 * venue connectivity configuration that changed. The constructor rejects empty GUIDs and the Empty
 * enum members, so every instance holds a venue, a config, a service type and a protocol. The
 * timestamp records the moment the object is created.
 */
using System;
using Ralmezo.OTS.Common.Enums.Venue;
using Volo.Abp.EventBus;

namespace Ralmezo.OTS.Domain.Shared.Events.Trading;

[EventName("OTS.VenueConfiguration.Updated")]
public class VenueConfigurationUpdatedEvent
{
    /// <summary>
    /// The checks run in argument order, so the first empty value found is the one named in the
    /// thrown ArgumentException.
    /// </summary>
    public VenueConfigurationUpdatedEvent(Guid venueId, Guid venueConnectivityConfigId, ServiceConfigurationType serviceType, ConnectivityProtocol protocol)
    {
        if (venueId == Guid.Empty)
        {
            throw new ArgumentException("Venue ID cannot be empty.", nameof(venueId));
        }

        if (venueConnectivityConfigId == Guid.Empty)
        {
            throw new ArgumentException("VenueConnectivityConfig ID cannot be empty.", nameof(venueConnectivityConfigId));
        }

        if (serviceType == ServiceConfigurationType.Empty)
        {
            throw new ArgumentException("ServiceConfigurationType ID cannot be empty.", nameof(serviceType));
        }

        if (protocol == ConnectivityProtocol.Empty)
        {
            throw new ArgumentException("Protocol ID cannot be empty.", nameof(protocol));
        }

        VenueId = venueId;
        VenueConnectivityConfigId = venueConnectivityConfigId;
        ServiceType = serviceType;
        Protocol = protocol;
    }

    public Guid VenueId { get; }
    public Guid VenueConnectivityConfigId { get; }
    public ServiceConfigurationType ServiceType { get; }
    public ConnectivityProtocol Protocol { get; }
    /// <summary>
    /// CreatedAt can be replaced through an object initializer; otherwise it takes the UTC time at
    /// construction.
    /// </summary>
    public DateTime CreatedAt { get; init; } = DateTime.UtcNow;
}
