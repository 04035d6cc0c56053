/*
 * Input for creating a portfolio: a required name and an optional description, both capped by the
 * portfolio constants, and a base currency of at most three characters that defaults to USD.
 */
using System.ComponentModel.DataAnnotations;
using Ralmezo.OTS.Domain.Shared.Constants.Orders;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public class CreatePortfolioDto
{
    [Required]
    [StringLength(PortfolioConsts.NameMaxLength)]
    public string Name { get; set; } = string.Empty;

    [StringLength(PortfolioConsts.DescriptionMaxLength)]
    public string Description { get; set; } = string.Empty;

    [Required]
    [StringLength(3)]
    public string BaseCurrency { get; set; } = "USD"; // ایزو استاندارد ارز
}
