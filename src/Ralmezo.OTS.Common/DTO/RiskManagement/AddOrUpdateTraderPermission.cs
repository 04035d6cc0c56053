/*
 * Carries the settings for creating or updating one trader's permissions. All properties are
 * init-only, so the values are fixed once the object is built.
 */
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Trading;

namespace Ralmezo.OTS.Common.DTO.RiskManagement;

public class AddOrUpdateTraderPermission
{
    public TraderStatus Status { get; init; }
    public decimal MaxDailyVolume { get; init; }
    public decimal MaxNotionalValue { get; init; }
    public bool CanTrade { get; init; }
    public bool CanWithdraw { get; init; }
    public bool IsShortAllowed { get; init; }
    public bool IsShortExemptAllowed { get; init; }
    public bool IsActive { get; init; }
    
    /// <summary>
    /// A HashSet keeps each order type only once. Both collections start empty rather than null.
    /// </summary>
    public HashSet<OrderType> AllowedOrderTypes { get; init; } = new HashSet<OrderType>();
    public List<Guid> AllowedPortfolios { get; init; } = new List<Guid>();
}
