/*
 * Identifiers of an order plus its new quantity; NewPrice defaults to null.
 */
using System;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public sealed record ModifyOrderRequest(
    Guid VenueId,
    Guid SymbolId,
    Guid OrderId,
    string ClientOrderId,
    string VenueOrderId,
    decimal NewQuantity,
    decimal? NewPrice = null);
