using System;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Write shape of a trading schedule, with the same defaults as AvailabilityWindowDto so that a
/// round trip leaves values unchanged: always open, or 09:00 to 18:00 Monday to Friday once
/// IsAlwaysOpen is cleared. Nothing here checks that OpenHour falls before CloseHour, so any window
/// crossing midnight has to be handled by the code that evaluates it.
/// </summary>
public class CreateUpdateAvailabilityWindowDto
{
    /// <summary>Gets or sets a value indicating whether trading is open at all times.</summary>
    public bool IsAlwaysOpen { get; set; } = true;

    /// <summary>Gets or sets the specific opening time boundary on trading days.</summary>
    public TimeOnly OpenHour { get; set; } = new TimeOnly(9, 0);

    /// <summary>Gets or sets the specific closing time boundary on trading days.</summary>
    public TimeOnly CloseHour { get; set; } = new TimeOnly(18, 0);

    /// <summary>Gets or sets a value indicating whether trades can be executed on Mondays.</summary>
    public bool TradeOnMonday { get; set; } = true;

    /// <summary>Gets or sets a value indicating whether trades can be executed on Tuesdays.</summary>
    public bool TradeOnTuesday { get; set; } = true;

    /// <summary>Gets or sets a value indicating whether trades can be executed on Wednesdays.</summary>
    public bool TradeOnWednesday { get; set; } = true;

    /// <summary>Gets or sets a value indicating whether trades can be executed on Thursdays.</summary>
    public bool TradeOnThursday { get; set; } = true;

    /// <summary>Gets or sets a value indicating whether trades can be executed on Fridays.</summary>
    public bool TradeOnFriday { get; set; } = true;

    /// <summary>Gets or sets a value indicating whether trades can be executed on Saturdays.</summary>
    public bool TradeOnSaturday { get; set; }

    /// <summary>Gets or sets a value indicating whether trades can be executed on Sundays.</summary>
    public bool TradeOnSunday { get; set; }

    /// <summary>Gets or sets a value indicating whether the session strictly aligns to Brazil B3 market holidays.</summary>
    public bool UsesB3Holidays { get; set; }
}
