// Stand-in for System.TimeOnly, which netstandard2.0 and net48 lack: only what the
// availability-window DTOs use (a time of day built from hour and minute). Nothing in the
// project reads a time back, so none is kept.
namespace System;

public readonly struct TimeOnly
{
    public TimeOnly(int hour, int minute) { }
}
