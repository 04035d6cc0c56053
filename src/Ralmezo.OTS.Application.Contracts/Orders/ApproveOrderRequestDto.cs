/*
 * Holds the slippage and order-value limits for approving an order; currency defaults to USDT.
 */
namespace Ralmezo.OTS.Application.Contracts.Orders;

public class ApproveOrderRequestDto
{
    public decimal MaxSlippagePercent { get; set; }
    public decimal MaxOrderValue { get; set; }
    public string Currency { get; set; } = "USDT";
}
