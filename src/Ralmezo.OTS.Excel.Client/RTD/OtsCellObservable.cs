using ExcelDna.Integration;
using System;

namespace Ralmezo.OTS.Excel.Client.RTD;

/// <summary>
/// Single-value view that recomputes on each bound event and forwards the value only when it
/// differs from the last one sent.
/// </summary>
public sealed class OtsCellObservable : IExcelObservable, IDisposable
{
    private IExcelObserver? _observer;
    private readonly Func<object> _valueProvider;
    private readonly Action<Action> _bind;
    private readonly Action<Action> _unbind;
    private object? _lastValue;

    public OtsCellObservable(
        Func<object> sessionValueFactory,
        Action<Action> onUpdate,
        Action<Action> offUpdate)
    {
        _valueProvider = sessionValueFactory;
        _bind = onUpdate;
        _unbind = offUpdate;
    }

    public IDisposable Subscribe(IExcelObserver observer)
    {
        _observer = observer;
        PushIfChanged();
        _bind(PushIfChanged);
        return this;
    }

    private void PushIfChanged()
    {
        // Read once, since Dispose may clear the field while a cache event is running.
        var observer = _observer;
        if (observer == null)
        {
            return;
        }

        try
        {
            var val = _valueProvider();
            // Null results are never sent, so the cell keeps its previous value; comparison uses
            // Equals, so boxed numbers with the same value are suppressed.
            if (val != null && !val.Equals(_lastValue))
            {
                _lastValue = val;
                observer.OnNext(val);
            }
        }
        catch (Exception ex)
        {
            // An error clears the last value, so the next good value is pushed even if it equals
            // the one sent before the error.
            _lastValue = null;
            observer.OnNext($"#ERROR: {ex.Message}");
        }
    }

    public void Dispose()
    {
        _unbind(PushIfChanged);
        _observer = null;
    }
}
