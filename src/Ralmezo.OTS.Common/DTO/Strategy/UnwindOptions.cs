namespace Ralmezo.OTS.Common.DTO.Strategy;

/// <summary>
/// Unwind behavior settings.
/// </summary>
/// <param name="Enabled">Enables unwind behavior.</param>
/// <param name="Mode">Selects the unwind execution mode.</param>
/// <param name="MaxDuration">Maximum unwind duration.</param>
/// <param name="MaxSlippagePercent">Optional maximum slippage percent.</param>
/// <param name="MaxSlippageAbsolute">Optional maximum absolute slippage.</param>
/// <param name="CancelWorkingOrdersFirst">Cancels working orders before unwind.</param>
/// <param name="CloseOnlySymbolsInvolvedInUnmatched">Restricts unwind to involved symbols.</param>
/// <param name="StopOnFirstFailure">Stops unwind after the first failure.</param>
public sealed record UnwindOptions(
    bool Enabled,
    Enums.Orders.DefensiveUnwindMode Mode,
    TimeSpan MaxDuration,
    decimal? MaxSlippagePercent = null,
    decimal? MaxSlippageAbsolute = null,
    bool CancelWorkingOrdersFirst = true,
    bool CloseOnlySymbolsInvolvedInUnmatched = true,
    bool StopOnFirstFailure = true);
