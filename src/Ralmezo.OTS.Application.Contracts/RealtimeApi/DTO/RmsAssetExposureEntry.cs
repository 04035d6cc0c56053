using System;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Core exposure status representing a portfolio (or broker entity) exposure to a 
/// security available inside a specific venue.
/// </summary>
public sealed record RmsAssetExposureEntry(
    Guid VenueId,
    string VenueName,

    string Ticker,
    string Type,
    string Side,

    decimal Reserved,
    decimal Available,

    decimal AveragePrice,
    decimal LastPrice);
