namespace Ralmezo.OTS.Common.Enums.Strategy;

public enum StrategyRole
{
    Empty,
    Lead, // Triggers execution and generates hedge intent against Follow.
    Follow, // Mirrors execution metrics but saves quantity intent for hedging.
    Hedge, // Contingent component called on-demand to balance a Lead/Pod execution.
    ReferentialPrice, // Component that does not execute orders, but provides price to be followed to Pod.
    Funding, // Component that moves capital (balances) between portfolios.
    Basket, // Component that orchestrates subordinate strategies (Pod).

    /// <summary>
    /// Hold is value 7, last by position. An unset role defaults to Empty (0), not Hold.
    /// </summary>
    Hold // Initial Status, waiting to be assigned with a new role.
}
