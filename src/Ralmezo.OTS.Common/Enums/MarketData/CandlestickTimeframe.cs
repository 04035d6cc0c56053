/*
 * Lists candle intervals. Each numeric value is the interval length in minutes, and each
 * Description holds the short code.
 */
using System.ComponentModel;

namespace Ralmezo.OTS.Common.Enums.MarketData;

/// <summary>
/// Represents tracking intervals/periods for candlesticks.
/// </summary>
public enum CandlestickTimeframe
{
    [Description("1m")] OneMinute = 1,
    [Description("3m")] ThreeMinutes = 3,
    [Description("5m")] FiveMinutes = 5,
    [Description("15m")] FifteenMinutes = 15,
    [Description("30m")] ThirtyMinutes = 30,
    [Description("1h")] OneHour = 60,
    [Description("2h")] TwoHours = 120,
    [Description("4h")] FourHours = 240,
    [Description("6h")] SixHours = 360,
    [Description("8h")] EightHours = 480,
    [Description("12h")] TwelveHours = 720,
    /// <summary>
    /// One day is 24 × 60 = 1440 minutes.
    /// </summary>
    [Description("1d")] OneDay = 1440,
    [Description("3d")] ThreeDays = 4320,
    [Description("1w")] OneWeek = 10080,
    /// <summary>
    /// A month is counted as 30 days: 30 × 1440 = 43200 minutes. Its code differs from one minute
    /// only by the capital M.
    /// </summary>
    [Description("1M")] OneMonth = 43200
}
