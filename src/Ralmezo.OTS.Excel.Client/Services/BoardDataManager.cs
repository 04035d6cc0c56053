/*
 * Builds the five workspace boards (strategies, connectors, portfolios, positions, orders), each
 * by handing DeployWorkspaceBoard a spill formula, an upper-case label and a number that differs
 * between boards.
 */
using ExcelDna.Integration;
using System.Runtime.Versioning;
using Microsoft.Extensions.DependencyInjection;

namespace Ralmezo.OTS.Excel.Client.Services;

[SupportedOSPlatform("windows")]
public static partial class BoardDataManager
{
    /// <summary>
    /// Formulas are plain strings, so a renamed worksheet function is not caught when compiling.
    /// </summary>
    public static void CreateStrategyBoard() => DeployWorkspaceBoard("=OTS_STRATEGIES_SPILL_TABLE()", "STRATEGIES", 8);
    public static void CreateConnectorBoard() => DeployWorkspaceBoard("=OTS_CONNECTORS_SPILL_TABLE()", "CONNECTORS", 9);
    public static void CreatePortfolioBoard() => DeployWorkspaceBoard("=OTS_PORTFOLIOS_SPILL_TABLE()", "PORTFOLIOS", 9);
    public static void CreatePositionBoard() => DeployWorkspaceBoard("=OTS_POSITIONS_SPILL_TABLE()", "POSITIONS", 9);
    public static void CreateOrderBoard() => DeployWorkspaceBoard("=OTS_ORDERS_SPILL_TABLE()", "ORDERS", 13);
}
