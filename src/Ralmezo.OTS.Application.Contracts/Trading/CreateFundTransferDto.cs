using System;
using System.ComponentModel.DataAnnotations;
using Ralmezo.OTS.Common.Enums.Wallet;
using Ralmezo.OTS.Domain.Shared.Constants.Trading;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Input for a fund transfer request. Required on a Guid or enum field does not reject Guid.Empty
/// or the default enum value, because non-nullable value types always hold some value. Range on
/// Amount is checked by converting it to double, so the lower bound of 0.00000001 rejects zero and
/// negative amounts. A null StrategyInstanceId means the transfer is not tied to any strategy.
/// </summary>
public class CreateFundTransferDto
{
    /// <summary>Gets or sets the target venue identifier.</summary>
    [Required]
    public Guid VenueId { get; set; }

    /// <summary>Gets or sets the strategy context identifier if applicable.</summary>
    public Guid? StrategyInstanceId { get; set; }

    /// <summary>Gets or sets the transfer category.</summary>
    [Required]
    public TransferCategory Category { get; set; }

    /// <summary>Gets or sets the transfer type.</summary>
    [Required]
    public TransferType Type { get; set; }

    /// <summary>Gets or sets the source account identifier.</summary>
    [Required]
    public Guid SourceAccountId { get; set; }

    /// <summary>Gets or sets the destination account identifier.</summary>
    [Required]
    public Guid DestinationAccountId { get; set; }

    /// <summary>Gets or sets the transfer amount.</summary>
    [Required]
    [Range(0.00000001, double.MaxValue, ErrorMessage = "Amount must be greater than zero.")]
    public decimal Amount { get; set; }

    /// <summary>Gets or sets the transfer currency code.</summary>
    [Required]
    [StringLength(10)]
    public string Currency { get; set; } = string.Empty;

    /// <summary>Gets or sets any supplemental notes for this transfer.</summary>
    [StringLength(FundTransferConsts.NotesMaxLength)]
    public string? Notes { get; set; }
}
