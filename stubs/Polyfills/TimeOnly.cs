// Stand-in for System.TimeOnly, which netstandard2.0 and net48 lack: only what the
// availability-window DTOs use (a time of day built from hour and minute).
namespace System;

public readonly struct TimeOnly(int hour, int minute)
{
    public int Hour { get; } = hour;
    public int Minute { get; } = minute;

    public override string ToString() => $"{Hour:00}:{Minute:00}";
}
