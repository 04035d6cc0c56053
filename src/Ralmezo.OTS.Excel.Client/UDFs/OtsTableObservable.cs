using System;
using System.Collections.Concurrent;
using ExcelDna.Integration;

namespace Ralmezo.OTS.Excel.Client.UDFs;

public sealed class OtsTableObservable : IExcelObservable, IDisposable
{
    private IExcelObserver _observer;
    private readonly Func<object[,]> _matrixDataProvider;

    // Delegates that hook and unhook the cache change notification
    private readonly Action<Action> _bindCacheEvent;
    private readonly Action<Action> _unbindCacheEvent;

    public OtsTableObservable(Func<object[,]> matrixDataProvider, Action<Action> bindCacheEvent, Action<Action> unbindCacheEvent)
    {
        _matrixDataProvider = matrixDataProvider ?? throw new ArgumentNullException(nameof(matrixDataProvider));
        _bindCacheEvent = bindCacheEvent ?? throw new ArgumentNullException(nameof(bindCacheEvent));
        _unbindCacheEvent = unbindCacheEvent ?? throw new ArgumentNullException(nameof(unbindCacheEvent));
    }

    public IDisposable Subscribe(IExcelObserver observer)
    {
        // Set before the first push, since PushLatestSnapshot does nothing while the observer is
        // null.
        _observer = observer;

        // 1. Push the current snapshot immediately
        PushLatestSnapshot();

        // 2. Push a new snapshot whenever the cache changes
        _bindCacheEvent(PushLatestSnapshot);

        // Excel-DNA calls Dispose on the returned object when the cell stops observing, which
        // unbinds the cache handler.
        return this;
    }

    private void PushLatestSnapshot()
    {
        // Read once, since Dispose may clear the field while a cache event is running.
        var observer = _observer;
        if (observer == null) return;

        try
        {
            observer.OnNext(_matrixDataProvider());
        }
        catch (Exception exception)
        {
            // A failed read is sent to the cell as a text value instead of surfacing the
            // exception, so the subscription stays alive and the next cache change can still push
            // a good snapshot.
            observer.OnNext("#MATRIX_ENGINE_ERR: " + exception.Message);
        }
    }

    public void Dispose()
    {
        // Unhook the cache change notification
        _unbindCacheEvent(PushLatestSnapshot);
        // Cleared after unbinding so a notification that starts after this sees null in
        // PushLatestSnapshot and pushes nothing.
        _observer = null;
    }
}
