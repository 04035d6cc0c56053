/*
 * Flattens the cash balances and asset exposures of every portfolio into one row per venue, symbol
 * and type, and is rebuilt on each portfolio-cache update. Within each portfolio, entries that
 * share a key merge into one FlatBalanceRow. The merged rows are sorted and appended in portfolio
 * order, then copied into a header-plus-rows array.
 */
using System;
using System.Linq;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.RTD;

public sealed class PositionsObservable : OtsBaseTableObservable
{
    private readonly RealtimeApiService _cache;

    public PositionsObservable() : base(
        bindCacheEvent: (handler) => OtsContainer.GetRequiredService<RealtimeApiService>().OnPortfolioCacheUpdated += handler,
        unbindCacheEvent: (handler) => OtsContainer.GetRequiredService<RealtimeApiService>().OnPortfolioCacheUpdated -= handler)
    {
        _cache = OtsContainer.GetRequiredService<RealtimeApiService>();
    }

    protected override object[,] CompileMatrixPayload()
    {
        var portfolios = _cache.GetAllPortfolios(clean: false);

        string[] headers =
        {
            "PortfolioName",
            "VenueName",
            "SymbolName",
            "Type",
            "Side",
            "Reserved",
            "Available",
            "AveragePrice",
            "LastPrice"
        };

        // An empty portfolio list gives headers and a blank row.
        if (portfolios.Count == 0)
        {
            var empty = new object[2, headers.Length];
            for (int i = 0; i < headers.Length; i++) { empty[0, i] = headers[i]; empty[1, i] = string.Empty; }
            return empty;
        }

        var flattenedRows = new System.Collections.Generic.List<FlatBalanceRow>();

        foreach (var p in portfolios)
        {
            // The dictionary is made per portfolio, so the same venue, symbol and type in two
            // portfolios stays as two rows.
            var combined = new System.Collections.Generic.Dictionary<(string Venue, string Symbol, string Type), FlatBalanceRow>();

            if (p.CashBalances != null)
            {
                foreach (var cash in p.CashBalances)
                {
                    // Cash uses the currency as the symbol part of the key, so a currency and a
                    // ticker with the same text, venue and type share one row.
                    var key = (cash.VenueName, cash.Currency, cash.Type);
                    if (!combined.TryGetValue(key, out var r))
                    {
                        r = new FlatBalanceRow(p.PortfolioName, cash.VenueName, cash.Currency);
                        combined[key] = r;
                    }
                    // A repeated key overwrites rather than adds: the last entry's type, side and
                    // amounts win.
                    r.Type = cash.Type;
                    r.Side = cash.Side;
                    r.Reserved = (double)cash.Reserved;
                    r.Available = (double)cash.Available;
                }
            }

            if (p.AssetExposures != null)
            {
                foreach (var asset in p.AssetExposures)
                {
                    var key = (asset.VenueName, asset.Ticker, asset.Type);
                    // An asset whose key matches a cash row overwrites that row's side and amounts
                    // and adds the prices. For example, cash and an asset both keyed (X, "BTC",
                    // "Spot") become one row carrying the asset's values.
                    if (!combined.TryGetValue(key, out var r))
                    {
                        r = new FlatBalanceRow(p.PortfolioName, asset.VenueName, asset.Ticker);
                        combined[key] = r;
                    }
                    r.Type = asset.Type;
                    r.Side = asset.Side;
                    r.Reserved = (double)asset.Reserved;
                    r.Available = (double)asset.Available;
                    r.AveragePrice = (double)asset.AveragePrice;
                    r.LastPrice = (double)asset.LastPrice;
                }
            }

            // Sorting happens only within each portfolio, so portfolios keep the order that
            // GetAllPortfolios returned.
            var sorted = combined.Values.OrderBy(r => r.VenueName).ThenBy(r => r.SymbolName).ThenBy(r => r.Type).ToList();
            flattenedRows.AddRange(sorted);
        }

        // If no portfolio has any balance entry, this array holds only the header row.
        var payload = new object[flattenedRows.Count + 1, headers.Length];
        for (int i = 0; i < headers.Length; i++) payload[0, i] = headers[i];

        for (int i = 0; i < flattenedRows.Count; i++)
        {
            var row = flattenedRows[i];
            int writeRow = i + 1;

            payload[writeRow, 0] = row.PortfolioName;
            payload[writeRow, 1] = row.VenueName;
            payload[writeRow, 2] = row.SymbolName;
            // A null type or side shows as "-". Rows built only from cash keep 0 for both prices,
            // since the prices are never set for them.
            payload[writeRow, 3] = row.Type ?? "-";
            payload[writeRow, 4] = row.Side ?? "-";
            payload[writeRow, 5] = row.Reserved;
            payload[writeRow, 6] = row.Available;
            payload[writeRow, 7] = row.AveragePrice;
            payload[writeRow, 8] = row.LastPrice;
        }

        return payload;
    }

    /// <summary>
    /// Holds one output row. The naming fields are fixed at creation, while the rest are
    /// overwritten as matching entries arrive.
    /// </summary>
    private class FlatBalanceRow
    {
        public string PortfolioName { get; }
        public string VenueName { get; }
        public string SymbolName { get; }
        public string Type { get; set; }
        public string Side { get; set; }
        public double Reserved { get; set; }
        public double Available { get; set; }
        public double AveragePrice { get; set; }
        public double LastPrice { get; set; }

        public FlatBalanceRow(string portfolioName, string venueName, string symbolName)
        {
            PortfolioName = portfolioName;
            VenueName = venueName;
            SymbolName = symbolName;
        }
    }
}
