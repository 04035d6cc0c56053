using System;
using System.ComponentModel;
using System.Reflection;
using Ralmezo.OTS.Common.Enums.MarketData;

namespace Ralmezo.OTS.Domain.Shared.Extensions;

/// <summary>
/// Extension methods for CandlestickTimeframe enum
/// </summary>
public static class CandlestickTimeframeExtensions
{
    /// <summary>
    /// Converts a CandlestickTimeframe to a TimeSpan
    /// </summary>
    /// <param name="timeframe">The timeframe</param>
    /// <returns>TimeSpan representing the timeframe duration</returns>
    public static TimeSpan ToTimeSpan(this CandlestickTimeframe timeframe)
    {
        // The enum's numeric value is read as a count of minutes. For example, a value of 60 gives
        // one hour. A member not defined in minutes would convert wrongly.
        return TimeSpan.FromMinutes((int)timeframe);
    }

    /// <summary>
    /// Gets the display string for a timeframe (e.g., "1m", "1h", "1d")
    /// </summary>
    /// <param name="timeframe">The timeframe</param>
    /// <returns>Display string</returns>
    public static string ToDisplayString(this CandlestickTimeframe timeframe)
    {
        // The name is looked up on the enum type, so a value with no named member gives a null
        // field, and the method falls back to ToString().
        var field = timeframe.GetType().GetField(timeframe.ToString());
        var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
        return attribute?.Description ?? timeframe.ToString();
    }

    /// <summary>
    /// Gets the timeframe from a display string (e.g., "1m" -> OneMinute)
    /// </summary>
    /// <param name="displayString">The display string</param>
    /// <returns>CandlestickTimeframe enum value</returns>
    public static CandlestickTimeframe FromDisplayString(string displayString)
    {
        // Linear search over every member, matched against the Description text or, failing that,
        // the member name, ignoring case. If two members share a description, the first one
        // declared wins.
        var values = Enum.GetValues<CandlestickTimeframe>();

        foreach (var value in values)
        {
            if (value.ToDisplayString().Equals(displayString, StringComparison.OrdinalIgnoreCase))
                return value;
        }

        // Unmatched input throws rather than returning a default. A null input also reaches this
        // point.
        throw new ArgumentException($"Unknown timeframe display string: {displayString}", nameof(displayString));
    }

    /// <summary>
    /// Checks if the timeframe is a high-frequency timeframe (1-15 minutes)
    /// </summary>
    /// <param name="timeframe">The timeframe</param>
    /// <returns>True if high-frequency</returns>
    public static bool IsHighFrequency(this CandlestickTimeframe timeframe)
    {
        // Relies on minute values: anything up to 15 minutes counts, including zero or negative
        // values.
        return (int)timeframe <= 15;
    }

    /// <summary>
    /// Checks if the timeframe is suitable for day trading (1m-4h)
    /// </summary>
    /// <param name="timeframe">The timeframe</param>
    /// <returns>True if suitable for day trading</returns>
    public static bool IsDayTradingTimeframe(this CandlestickTimeframe timeframe)
    {
        var totalMinutes = (int)timeframe;
        // Inclusive bounds, so 60 and 240 minutes also satisfy the swing check. A timeframe can
        // fall into more than one category.
        return totalMinutes >= 1 && totalMinutes <= 240; // 1m to 4h
    }

    /// <summary>
    /// Checks if the timeframe is suitable for swing trading (1h-1d)
    /// </summary>
    /// <param name="timeframe">The timeframe</param>
    /// <returns>True if suitable for swing trading</returns>
    public static bool IsSwingTradingTimeframe(this CandlestickTimeframe timeframe)
    {
        var totalMinutes = (int)timeframe;
        // Inclusive on both ends, so 1440 also counts as position trading.
        return totalMinutes >= 60 && totalMinutes <= 1440; // 1h to 1d
    }

    /// <summary>
    /// Checks if the timeframe is suitable for position trading (1d+)
    /// </summary>
    /// <param name="timeframe">The timeframe</param>
    /// <returns>True if suitable for position trading</returns>
    public static bool IsPositionTradingTimeframe(this CandlestickTimeframe timeframe)
    {
        var totalMinutes = (int)timeframe;
        // No upper bound. Weekly and longer timeframes qualify.
        return totalMinutes >= 1440; // 1d and above
    }

    /// <summary>
    /// Gets all common timeframes for UI selection
    /// </summary>
    /// <returns>Array of common timeframes</returns>
    public static CandlestickTimeframe[] GetCommonTimeframes()
    {
        // Returns a new array on every call, so a caller may modify it freely. The order is
        // shortest timeframe first.
        return new[]
        {
            CandlestickTimeframe.OneMinute,
            CandlestickTimeframe.FiveMinutes,
            CandlestickTimeframe.FifteenMinutes,
            CandlestickTimeframe.ThirtyMinutes,
            CandlestickTimeframe.OneHour,
            CandlestickTimeframe.FourHours,
            CandlestickTimeframe.OneDay,
            CandlestickTimeframe.OneWeek
        };
    }
}
