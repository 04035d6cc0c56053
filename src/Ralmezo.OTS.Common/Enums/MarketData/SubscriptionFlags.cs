/*
 * Byte-sized stream flags. The Ticker and OrderBook bits are swapped compared with
 * MarketDataStream.
 */
namespace Ralmezo.OTS.Common.Enums.MarketData
{
    [Flags]
    public enum SubscriptionFlags : byte
    {
        None = 0,

        // Core Market Data Streams
        Ticker = 1 << 0,    // 1
        OrderBook = 1 << 1, // 2
        Trade = 1 << 2      // 4
    }
}
