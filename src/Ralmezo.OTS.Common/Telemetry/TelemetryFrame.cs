using System;
using System.Runtime.InteropServices;

namespace Ralmezo.OTS.Common.Telemetry;

/// <summary>
/// Telemetry payload union.
/// Uses explicit field offsets so several payload kinds share the same 40 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
public struct OtsTelemetryPayloadUnion
{
    // Order book payload layout (12 bytes)
    [FieldOffset(0)] public int BookDepth;
    [FieldOffset(4)] public int BidLevelsCount;
    [FieldOffset(8)] public int AskLevelsCount;

    // Trade payload layout (36 bytes)
    [FieldOffset(0)] public Guid OrderId;
    /// <summary>
    /// Starts at byte 16 because the Guid fills bytes 0-15, so writing a trade overwrites any order
    /// book or risk fields.
    /// </summary>
    [FieldOffset(16)] public double Quantity;
    [FieldOffset(24)] public double Price;
    /// <summary>
    /// Ends at byte 36, leaving bytes 36-39 unused within the fixed 40-byte size.
    /// </summary>
    [FieldOffset(32)] public int OrderStatus;
    
    // Risk inspection payload layout (12 bytes)
    [FieldOffset(0)] public int ScaledDrawdownBps;
    /// <summary>
    /// Shares bytes 4-7 with BidLevelsCount and the Guid; only one payload kind is meaningful at a
    /// time.
    /// </summary>
    [FieldOffset(4)] public int OrderVelocityCount;
    [FieldOffset(8)] public int RiskRuleId;
}

/// <summary>
/// Defines core constants for the high-speed trace wire protocol.
/// </summary>
public static class TelemetryProtocol
{
    public const int MagicNumber = 0x4F545346;
    public const int Version = 1;
    public const int FooterMarker = unchecked((int)0xDEADBEEF);
    /// <summary>
    /// 10 * 1024 * 1024 bytes.
    /// </summary>
    public const int MaxFrameSize = 10485760; // 10 MB (10485760 bytes)
}
