using System;
using System.Threading;

namespace Ralmezo.OTS.Excel.Client.Services;

/// <summary>
/// Provides thread-safe correlation ID generation for request tracking.
/// </summary>
public static class CorrelationHelper
{
    private static int _counter;

    /// <summary>
    /// Generates a unique 64-bit correlation ID.
    /// Format: High 48-bits = Unix ms, Low 16-bits = Atomic increment.
    /// </summary>
    public static long GetNew()
    {
        long timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // Only the low 16 bits of the counter are kept, so after 65536 calls within one
        // millisecond the IDs repeat.
        int counter = Interlocked.Increment(ref _counter) & 0xFFFF;
        return (timestamp << 16) | counter;
    }
}
