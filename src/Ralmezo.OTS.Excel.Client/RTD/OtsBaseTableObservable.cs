/*
 * Shared plumbing for the table observables. Subscribe keeps one observer, pushes a snapshot at
 * once, and pushes another on each cache event the subclass binds; Dispose unhooks that handler.
 */
using System;
using ExcelDna.Integration;

namespace Ralmezo.OTS.Excel.Client.RTD;

public abstract class OtsBaseTableObservable : IExcelObservable, IDisposable
{
    private IExcelObserver? _observer;
    private readonly Action<Action> _bindCacheEvent;
    private readonly Action<Action> _unbindCacheEvent;

    protected abstract object[,] CompileMatrixPayload();

    protected OtsBaseTableObservable(Action<Action> bindCacheEvent, Action<Action> unbindCacheEvent)
    {
        _bindCacheEvent = bindCacheEvent ?? throw new ArgumentNullException(nameof(bindCacheEvent));
        _unbindCacheEvent = unbindCacheEvent ?? throw new ArgumentNullException(nameof(unbindCacheEvent));
    }

    public IDisposable Subscribe(IExcelObserver observer)
    {
        _observer = observer;

        PushLatestSnapshot();
        _bindCacheEvent(PushLatestSnapshot);

        return this;
    }

    private void PushLatestSnapshot()
    {
        // Read once, since Dispose may clear the field while a cache event is running.
        var observer = _observer;
        if (observer == null)
        {
            return;
        }

        try
        {
            // A failed build is sent to the cell as an error string rather than thrown into the
            // cache event that called this.
            observer.OnNext(CompileMatrixPayload());
        }
        catch (Exception ex)
        {
            observer.OnNext($"#MATRIX_ENGINE_ERR: {ex.Message}");
        }
    }

    public void Dispose()
    {
        // A new delegate from the same method and instance compares equal, so this removes the
        // handler added in Subscribe.
        _unbindCacheEvent(PushLatestSnapshot);
        _observer = null;
        GC.SuppressFinalize(this);
    }
}
