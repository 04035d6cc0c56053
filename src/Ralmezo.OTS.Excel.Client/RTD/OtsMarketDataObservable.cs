/*
 * Feeds one Excel cell from a shared market-data subscription. Subscribe counts a reference for
 * the subscription key, gets or requests the subscription, and listens both for confirmation and
 * for per-subscription updates. Guid.Empty means no confirmed id yet, so the cell shows "#WAITING"
 * until SubscriptionConfirmed delivers one. Each push reads one field through the supplied
 * extractor and is sent only when it differs from the last value. Dispose unhooks both handlers
 * and releases the reference only when the service still reports an active id for the key.
 */
using System;
using ExcelDna.Integration;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.RTD;

public sealed class OtsMarketDataObservable : IExcelObservable, IDisposable
{
    private IExcelObserver? _observer;
    private Guid _subscriptionId;
    private object? _lastValue;

    private readonly string _subscriptionKey;
    private readonly Guid _venueId;
    private readonly Guid _symbolId;
    private readonly MarketDataStream _stream;
    private readonly int _depth;
    private readonly string _field;
    /// <summary>
    /// Maps a subscription id and a field name to the cell value; a null result is never pushed.
    /// </summary>
    private readonly Func<Guid, string, object> _valueExtractor;
    private readonly MarketDataService _marketData;

    // Local delegate bindings
    private readonly Action<Action<Guid>> _bindEvent;
    private readonly Action<Action<Guid>> _unbindEvent;

    public OtsMarketDataObservable(
        string subscriptionKey,
        Guid venueId,
        Guid symbolId,
        MarketDataStream stream,
        int depth,
        string field,
        Func<Guid, string, object> valueExtractor,
        MarketDataService marketData,
        Action<Action<Guid>> bindEvent,
        Action<Action<Guid>> unbindEvent)
    {
        _subscriptionKey = subscriptionKey;
        _venueId = venueId;
        _symbolId = symbolId;
        _stream = stream;
        _depth = depth;
        _field = field;
        _valueExtractor = valueExtractor;
        _marketData = marketData;
        _bindEvent = bindEvent;
        _unbindEvent = unbindEvent;
    }

    public IDisposable Subscribe(IExcelObserver observer)
    {
        _observer = observer;

        // 1. Register reference count up
        _marketData.IncrementReference(_subscriptionKey);

        // 2. Resolve the existing subscription or trigger a new one
        _subscriptionId = _marketData.GetOrSubscribe(_venueId, _symbolId, _stream, _depth);

        // 3. Bind confirmation listener for subscriptions that are not yet confirmed
        _marketData.SubscriptionConfirmed += OnSubscriptionConfirmed;

        // 4. Bind cell-level delegate fan-out
        _bindEvent(OnMarketDataUpdated);

        // 5. Push the current value if the subscription is ready
        if (_subscriptionId != Guid.Empty)
        {
            PushCurrentValue();
        }
        else
        {
            _observer.OnNext("#WAITING");
        }

        return this;
    }

    private void OnSubscriptionConfirmed(string key, Guid subId)
    {
        // Confirmations carry a key, and only those for this cell's key are handled.
        if (key != _subscriptionKey)
        {
            return;
        }

        // An empty id in a confirmation is treated as a failure. Storing "#CON_ERROR" as the last
        // value means that any later real value will differ from it and be pushed.
        if (subId == Guid.Empty)
        {
            _lastValue = "#CON_ERROR";
            _observer?.OnNext(_lastValue);
            return;
        }

        _subscriptionId = subId;
        PushCurrentValue();
    }

    private void OnMarketDataUpdated(Guid subId)
    {
        // Updates for other subscriptions, and any update that arrives before this cell has an id,
        // are ignored.
        if (subId != _subscriptionId || _subscriptionId == Guid.Empty)
        {
            return;
        }

        PushCurrentValue();
    }

    private void PushCurrentValue()
    {
        if (_observer == null || _subscriptionId == Guid.Empty)
        {
            return;
        }

        try
        {
            var val = _valueExtractor(_subscriptionId, _field);
            if (val != null && !val.Equals(_lastValue))
            {
                _lastValue = val;
                _observer.OnNext(val);
            }
        }
        catch
        {
            // Suppress transient extraction errors locally
        }
    }

    public void Dispose()
    {
        _marketData.SubscriptionConfirmed -= OnSubscriptionConfirmed;
        _unbindEvent(OnMarketDataUpdated);

        if (_marketData.TryGetActiveSubscriptionId(_subscriptionKey, out var subId))
        {
            _marketData.DecrementSubscriptionAsync(_subscriptionKey, subId);
        }

        _observer = null;
    }
}
