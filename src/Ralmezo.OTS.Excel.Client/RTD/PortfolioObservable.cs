/*
 * Shows a one-row summary of the portfolios: the names of all of them joined in the first column,
 * then trading flags and limit figures taken from the first portfolio only. The base class
 * rebuilds it on each portfolio-cache update.
 */
using System;
using System.Linq;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.RTD;

public sealed class PortfolioObservable : OtsBaseTableObservable
{
    private readonly RealtimeApiService _cache;

    public PortfolioObservable() : base(
        bindCacheEvent: (handler) => OtsContainer.GetRequiredService<RealtimeApiService>().OnPortfolioCacheUpdated += handler,
        unbindCacheEvent: (handler) => OtsContainer.GetRequiredService<RealtimeApiService>().OnPortfolioCacheUpdated -= handler)
    {
        _cache = OtsContainer.GetRequiredService<RealtimeApiService>();
    }

    protected override object[,] CompileMatrixPayload()
    {
        var portfolios = _cache.GetAllPortfolios(clean: true);

        string[] headers =
        {
            "AssignedPortfolios",
            "CanTrade",
            "IsActive",
            "MaxNotionalLimit",
            "MaxDailyVolumeLimit",
            "AvailableDailyVolume",
            "CurrentDailyVolumeSpent",
            "AvailableNotional",
            "CurrentOpenNotional"
        };

        // The result is always exactly two rows, headers and one data row, whatever the number of
        // portfolios.
        var payload = new object[2, headers.Length];

        for (int i = 0; i < headers.Length; i++)
            payload[0, i] = headers[i];

        // With no portfolios the name is empty and every numeric column is 0.0.
        if (portfolios.Count == 0)
        {
            payload[1, 0] = string.Empty;
            for (int i = 1; i < headers.Length; i++) payload[1, i] = 0.0;
            return payload;
        }

        var merged = portfolios[0];
        // Two portfolios named A and B give "A, B".
        var portfolioNamesStr = string.Join(", ", portfolios.Select(p => p.PortfolioName));

        payload[1, 0] = portfolioNamesStr;
        payload[1, 1] = merged.CanTrade ? "YES" : "NO";
        payload[1, 2] = merged.IsActive ? "YES" : "NO";
        // Figures are rounded to four decimals as decimals before the conversion to double.
        payload[1, 3] = (double)Math.Round(merged.MaxNotionalLimit, 4);
        payload[1, 4] = (double)Math.Round(merged.MaxDailyVolumeLimit, 4);
        // Remaining volume is floored at zero: a limit of 1000 with 1250.5 spent gives -250.5,
        // which is written as 0.
        payload[1, 5] = (double)Math.Max(0m, Math.Round(merged.MaxDailyVolumeLimit - merged.CurrentDailyVolumeSpent, 4));
        payload[1, 6] = (double)Math.Round(merged.CurrentDailyVolumeSpent, 4);
        payload[1, 7] = (double)Math.Max(0m, Math.Round(merged.MaxNotionalLimit - merged.CurrentOpenNotional, 4));
        payload[1, 8] = (double)Math.Round(merged.CurrentOpenNotional, 4);

        return payload;
    }
}
