using System;

namespace Ralmezo.OTS.Common;

/// <summary>
/// Values shared by the OTS client and host when nothing more specific is configured.
/// </summary>
public static class DefaultConsts
{
    /// <summary>Id of the internal trader whose portfolio holds the automatic dollar hedge.</summary>
    public static readonly Guid HedgeTraderId = new("5e1d6a0b-4c2f-4d3e-9a7b-0d8f3c2b1a90");

    /// <summary>Currency codes offered when a pricing pair is chosen.</summary>
    public static readonly string[] DefaultCurrencies = ["BRL", "USD", "EUR", "USDT", "USDC", "BTC", "ETH"];

    public static readonly TimeSpan DefaultTickInterval = TimeSpan.FromMilliseconds(100);

    public static readonly TimeSpan DefaultCoalescingWindow = TimeSpan.FromMilliseconds(50);

    public static readonly TimeSpan DefaultImmediateExecutionMaxDuration = TimeSpan.FromSeconds(5);

    public static readonly TimeSpan DefaultRestingExecutionMaxDuration = TimeSpan.FromMinutes(5);
}
