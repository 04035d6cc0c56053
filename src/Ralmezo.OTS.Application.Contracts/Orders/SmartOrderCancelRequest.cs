/*
 * An immutable positional record asking to cancel a smart order by client order id and optional
 * venue order id; each instance gets its own id and UTC time.
 */
using System;
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public sealed record SmartOrderCancelRequest(
    Guid StrategyInstanceId,
    Guid VenueId,
    Guid OrderId,
    Guid SymbolId,
    string ClientOrderId,
    string? VenueOrderId,
    string? Reason = null,
    Guid? SignalId = null,
    Dictionary<string, object>? Metadata = null)
{
    /// <summary>
    /// A version 7 GUID is time-ordered. Id and Timestamp are set at construction and take part in
    /// record equality, so two requests built from identical arguments are unequal, while a
    /// with-copy keeps both values.
    /// </summary>
    public Guid Id { get; private init; } = Guid.CreateVersion7();

    public DateTime Timestamp { get; private init; } = DateTime.UtcNow;
}
