using System;
using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.Orders;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Permission profile sent with a trader. Limits of zero and empty lists are simply the defaults;
/// this class gives them no special meaning such as "unlimited" or "none". IsActive exists only on
/// this input shape and has no counterpart in TraderPermissionDto.
/// </summary>
public class CreateUpdateTraderPermissionDto
{
    /// <summary>Gets or sets the maximum daily base currency volume allowed.</summary>
    public decimal MaxDailyVolume { get; set; }

    /// <summary>Gets or sets the maximum notional monetary exposure allowed.</summary>
    public decimal MaxNotionalValue { get; set; }

    /// <summary>Gets or sets the order types permitted for this entity.</summary>
    public List<OrderType> AllowedOrderTypes { get; set; } = new();

    /// <summary>Gets or sets the list of portfolio identifiers accessible by this entity.</summary>
    public List<Guid> AllowedPortfolios { get; set; } = new();

    /// <summary>Gets or sets a value indicating whether the entity can perform trade operations.</summary>
    public bool CanTrade { get; set; }

    /// <summary>Gets or sets a value indicating whether the entity can perform withdraw operations.</summary>
    public bool CanWithdraw { get; set; }

    /// <summary>Gets or sets a value indicating whether short positions are generally allowed.</summary>
    public bool IsShortAllowed { get; set; }

    /// <summary>Gets or sets a value indicating whether short-exempt exceptions are allowed.</summary>
    public bool IsShortExemptAllowed { get; set; }

    /// <summary>Gets or sets a value indicating whether this permission profile is currently active.</summary>
    public bool IsActive { get; set; }
}
