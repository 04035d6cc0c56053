using System;
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Asset as listed on one venue. The three scale values are decimal-place counts, so a
/// QuantityScale of 4 means amounts are expressed in steps of 0.0001. Withdraw limits and fee are
/// in units of the asset itself. Empty Networks means no network has been listed; it does not mean
/// the asset is on every network.
/// </summary>
public class AssetInfoDto
{
    /// <summary>Gets or sets the ticker or identifier of the asset.</summary>
    public string Asset { get; set; } = string.Empty;

    /// <summary>Gets or sets the human readable title of the asset.</summary>
    public string FullName { get; set; } = string.Empty;

    /// <summary>Gets or sets the network or blockchain protocols where this asset is available.</summary>
    public List<string> Networks { get; set; } = new();

    /// <summary>Gets or sets the unique identifier of the asset.</summary>
    public Guid Id { get; set; }

    /// <summary>Gets or sets the unique identifier of the venue this asset belongs to.</summary>
    public Guid VenueId { get; set; }

    /// <summary>Gets or sets the minimum allowed amount for withdrawal requests.</summary>
    public decimal MinWithdrawAmount { get; set; }

    /// <summary>Gets or sets the maximum allowed amount for withdrawal requests.</summary>
    public decimal MaxWithdrawAmount { get; set; }

    /// <summary>Gets or sets the fixed fee charged by the venue for a withdrawal.</summary>
    public decimal WithdrawFee { get; set; }

    /// <summary>Gets or sets a value indicating whether withdrawals for this asset are enabled on the venue.</summary>
    public bool CanWithdraw { get; set; }

    /// <summary>Gets or sets a value indicating whether deposits for this asset are enabled on the venue.</summary>
    public bool CanDeposit { get; set; }

    /// <summary>Gets or sets the number of decimal places supported for prices.</summary>
    public int PriceScale { get; set; }

    /// <summary>Gets or sets the number of decimal places supported for order amounts.</summary>
    public int QuantityScale { get; set; }

    /// <summary>Gets or sets the number of decimal places supported for balances and fees.</summary>
    public int MoneyScale { get; set; }
}
