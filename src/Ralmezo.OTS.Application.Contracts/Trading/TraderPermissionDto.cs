using System;
using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.Orders;
using Volo.Abp.Application.Dtos;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Read shape of a trader's permissions, with its identity supplied through EntityDto. It has the
/// same limits and flags as CreateUpdateTraderPermissionDto, except that it does not expose
/// IsActive.
/// </summary>
public class TraderPermissionDto : EntityDto<Guid>
{
    /// <summary>Gets or sets the maximum daily volume limit.</summary>
    public decimal MaxDailyVolume { get; set; }

    /// <summary>Gets or sets the maximum notional value limit.</summary>
    public decimal MaxNotionalValue { get; set; }

    /// <summary>Gets or sets the collection of allowed order types.</summary>
    public List<OrderType> AllowedOrderTypes { get; set; } = new();

    /// <summary>Gets or sets the collection of allowed portfolio identifiers.</summary>
    public List<Guid> AllowedPortfolios { get; set; } = new();

    /// <summary>Gets or sets a value indicating whether trading is allowed.</summary>
    public bool CanTrade { get; set; }

    /// <summary>Gets or sets a value indicating whether withdrawal is allowed.</summary>
    public bool CanWithdraw { get; set; }

    /// <summary>Gets or sets a value indicating whether short trading is allowed.</summary>
    public bool IsShortAllowed { get; set; }

    /// <summary>Gets or sets a value indicating whether short exemptions are allowed.</summary>
    public bool IsShortExemptAllowed { get; set; }
}
