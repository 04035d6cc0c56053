namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Имена SignalR-групп. Единственный источник истины для фронтенда и бэкенда.
/// Фронт подписывается: "sub:{subId}", "si:{instanceId}", "order:{orderId}", "trader:{traderId}"
/// </summary>
public static class GroupNames
{
    /// <summary>
    /// Each prefix keeps the four kinds of group apart even if two ids share a Guid value. Changing
    /// a prefix or the format breaks clients that subscribe by the literal string.
    /// </summary>
    public static string MarketData(Guid subscriptionId) => $"sub:{subscriptionId}";
    public static string StrategyInstance(Guid id) => $"si:{id}";
    public static string Order(Guid orderId) => $"order:{orderId}";
    public static string Trader(Guid traderId) => $"trader:{traderId}";
}
