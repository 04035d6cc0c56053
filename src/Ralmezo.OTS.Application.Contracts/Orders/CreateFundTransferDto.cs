/*
 * Input for moving funds between a source and destination account at a venue, optionally tied to a
 * strategy instance, with data annotations bounding the amount, currency and notes.
 */
using Ralmezo.OTS.Common.Enums.Wallet;
using System;
using System.ComponentModel.DataAnnotations;
using Ralmezo.OTS.Domain.Shared.Constants.Trading;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class CreateFundTransferDto
{
    [Required]
    public Guid VenueId { get; set; }
    public Guid? StrategyInstanceId { get; set; }
    [Required]
    public TransferCategory Category { get; set; }
    [Required]
    public TransferType Type { get; set; }
    [Required]
    public Guid SourceAccountId { get; set; }
    [Required]
    public Guid DestinationAccountId { get; set; }
    /// <summary>
    /// The smallest amount accepted is 0.00000001, so zero or negative amounts fail with the
    /// message below.
    /// </summary>
    [Required]
    [Range(0.00000001, double.MaxValue, ErrorMessage = "Amount must be greater than zero.")]
    public decimal Amount { get; set; }
    [Required]
    [StringLength(10)]
    public string Currency { get; set; } = string.Empty;

    [StringLength(FundTransferConsts.NotesMaxLength)]
    public string? Notes { get; set; }
}
