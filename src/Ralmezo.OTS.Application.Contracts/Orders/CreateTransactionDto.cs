/*
 * Input for recording a trade against a position, portfolio, trading account and symbol.
 */
using Ralmezo.OTS.Common.Enums.Trading;
using System;
using System.ComponentModel.DataAnnotations;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class CreateTransactionDto
{
    [Required]
    public Guid PositionId { get; set; }
    [Required]
    public Guid PortfolioId { get; set; }
    [Required]
    public Guid TradingAccountId { get; set; }
    [Required]
    public Guid SymbolId { get; set; }
    [Required]
    public TransactionType Type { get; set; }
    /// <summary>
    /// Quantity and Price must each be at least 0.00000001. A null Commission passes its range
    /// check, and any set commission must be zero or more.
    /// </summary>
    [Range(0.00000001, double.MaxValue)]
    public decimal Quantity { get; set; }
    [Range(0.00000001, double.MaxValue)]
    public decimal Price { get; set; }
    [Range(0.0, double.MaxValue)]
    public decimal? Commission { get; set; }
    public string? Notes { get; set; }
}
