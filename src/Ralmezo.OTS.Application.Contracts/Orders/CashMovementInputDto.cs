/*
 * Describes a deposit or withdrawal-style cash movement and declares data-annotation rules that
 * model validation checks before use.
 */
using Ralmezo.OTS.Common.Enums.Trading;
using System;
using System.ComponentModel.DataAnnotations;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public sealed class CashMovementInputDto
{
    [Required]
    public TransactionType TransactionType { get; set; }

    [Required]
    public PositionType LedgerAccountType { get; set; }

    [Required]
    public Guid VenueId { get; set; }

    [Required]
    [Range(0.00000001, double.MaxValue, ErrorMessage = "Transaction volume magnitude must be strictly greater than or equal to 1 Satoshi (0.00000001).")]
    public decimal Amount { get; set; }

    [Required]
    [StringLength(5, MinimumLength = 3, ErrorMessage = "Asset denomination symbols must contain between 3 and 5 characters.")]
    public string Currency { get; set; } = string.Empty;
}
