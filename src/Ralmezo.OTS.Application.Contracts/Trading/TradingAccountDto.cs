using System;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Read shape of a trading account. It carries only a masked form of the API key, so none of these
/// fields holds the full credential.
/// </summary>
public class TradingAccountDto : EntityDto<Guid>
{
    /// <summary>Gets or sets the unique identifier of the parent venue.</summary>
    public Guid VenueId { get; set; }

    /// <summary>Gets or sets the name of the trading account.</summary>
    public string? Name { get; set; }

    /// <summary>Gets or sets the masked API key.</summary>
    public string? ApiKeyMasked { get; set; }

    /// <summary>Gets or sets a value indicating whether the trading account is active.</summary>
    public bool IsActive { get; set; }
}
