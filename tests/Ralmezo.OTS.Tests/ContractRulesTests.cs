/*
 * Unit checks on shared contract and common types, run without any Excel session. They cover value
 * equality of dropdown and guardrail DTOs, permission flag groups, and JSON round trips of
 * strategy DTOs. They also cover the binary layout of metadata dictionaries, connector status and
 * timeframe mappings, and the codes and data carried by exceptions. Each test builds its values
 * directly and asserts on the result.
 */
using System.IO;
using Ralmezo.OTS.Application.Contracts.Commons;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.Connector;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Monitoring;
using Ralmezo.OTS.Common.Enums.Security;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Common.Exceptions.Connectors;
using Ralmezo.OTS.Common.Exceptions.Strategy;
using Ralmezo.OTS.Common.Extensions.Monitoring;
using Ralmezo.OTS.Common.Telemetry;
using Ralmezo.OTS.Domain.Shared.Extensions;
using System.Text.Json;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>
/// Takes no fixture and joins no collection, so these tests do not depend on the shared Excel
/// session.
/// </summary>
public class ContractRulesTests
{
    [Fact]
    public void DropdownEqualityIgnoresCaseAndExtraParams()
    {
        // ExtraParams is set only on a, and its Value is lower case while b's is upper case.
        var a = new DropdownDto<int> { Id = 1, Value = "usd", ExtraParams = ["x"] };
        var b = new DropdownDto<int> { Id = 1, Value = "USD" };

        // The Value setter stores "usd" as "USD".
        Assert.Equal("USD", a.Value);
        Assert.Equal(a, b);
        // Equal objects must hash alike, so the hash also ignores case and ExtraParams.
        Assert.Equal(a.GetHashCode(), b.GetHashCode());
        // Id still counts: a different Id makes the objects unequal.
        Assert.NotEqual(a, new DropdownDto<int> { Id = 2, Value = "USD" });
    }

    [Fact]
    public void RiskGuardrailsValidateAndCompareByValue()
    {
        var defaults = StrategyRiskGuardrailsDto.Default();

        // Defaults equal a freshly built pair with the same two numbers, so comparison is by
        // value.
        Assert.Equal(StrategyRiskGuardrailsDto.From(0.02m, 0.05m), defaults);
        // CombineStricter keeps the smaller number of each pair. From 0.02 and 0.01 it keeps 0.01;
        // from 0.05 and 0.2 it keeps 0.05.
        Assert.Equal(StrategyRiskGuardrailsDto.From(0.01m, 0.05m), defaults.CombineStricter(StrategyRiskGuardrailsDto.From(0.01m, 0.2m)));
        // Zero is refused for the first number.
        Assert.Throws<ArgumentException>(() => StrategyRiskGuardrailsDto.From(0m, 0.05m));
        // The second number is refused both at 0.0001 and at 0.9999, so its range is bounded on
        // both sides.
        Assert.Throws<ArgumentException>(() => StrategyRiskGuardrailsDto.From(0.02m, 0.0001m));
        Assert.Throws<ArgumentException>(() => StrategyRiskGuardrailsDto.From(0.02m, 0.9999m));
    }

    [Fact]
    public void PermissionsOfEachGroupHaveBitsOfTheirOwn()
    {
        foreach (var role in new[] { Permission.Trader, Permission.Analyst, Permission.Viewer, Permission.AllVenuePermissions })
        {
            // Masking each role with all system permissions must give Empty, so no role shares a
            // bit with the system group.
            Assert.Equal(Permission.Empty, role & Permission.AllSystemPermissions);
        }
        // Administrator holds every system permission plus UpdateUsers.
        Assert.True(Permission.Administrator.HasFlag(Permission.AllSystemPermissions | Permission.UpdateUsers));
        // UpdateUsers is a bit of its own and does not imply ViewSystemConfig.
        Assert.False(Permission.UpdateUsers.HasFlag(Permission.ViewSystemConfig));
    }

    [Fact]
    public void StrategyContractsKeepPresetsParametersAndPairs()
    {
        // The subtype fills Type and PluginName itself. With only Name given, it still passes
        // validation of all properties.
        StrategyDefinitionCreateDto preset = new MomentumStrategyDefinitionCreateDto { Name = "Momo" };
        Assert.Equal((StrategyType.Momentum, "Momentum"), (preset.Type, preset.PluginName));
        Assert.True(System.ComponentModel.DataAnnotations.Validator.TryValidateObject(preset, new(preset), null, true));

        var parameters = new List<StrategyParameterCreateDto> { new StrategyParameterTimeSDto { ParameterName = "Cooldown", DefaultValue = TimeSpan.FromSeconds(90) } };
        var json = JsonSerializer.Serialize(parameters);
        // The serialized parameter carries a dataType discriminator. That is what lets a list
        // typed by the base class deserialize back into StrategyParameterTimeSDto.
        Assert.Contains("\"dataType\":\"TimeSpan\"", json);
        Assert.Equal(TimeSpan.FromSeconds(90), Assert.IsType<StrategyParameterTimeSDto>(JsonSerializer.Deserialize<List<StrategyParameterCreateDto>>(json)!.Single()).DefaultValue);

        var pair = new VenueSymbolPair(Guid.NewGuid(), Guid.NewGuid());
        var definition = JsonSerializer.Serialize(new StrategyDefinitionDto { AssociatedSymbolsId = [pair] });
        // The venue and symbol pair survives the JSON round trip and compares equal by value.
        Assert.Equal(pair, JsonSerializer.Deserialize<StrategyDefinitionDto>(definition)!.AssociatedSymbolsId.Single());
    }

    [Fact]
    public void MetadataIsWrittenWithTypeCodes()
    {
        var id = Guid.NewGuid();
        using var stream = new MemoryStream();
        using (var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, leaveOpen: true))
        {
            // Four entries of different kinds: a string, an int, a Guid, and a Uri that has no
            // code of its own.
            new Dictionary<string, object> { ["s"] = "a", ["i"] = 7, ["g"] = id, ["o"] = new Uri("http://x/") }.WriteToStream(writer);
        }

        stream.Position = 0;
        using var reader = new BinaryReader(stream);
        // The layout is an Int32 entry count, then for each entry its key, a one-byte type code
        // and its value.
        Assert.Equal(4, reader.ReadInt32());
        // Strings take code 1.
        Assert.Equal(("s", (byte)1, "a"), (reader.ReadString(), reader.ReadByte(), reader.ReadString()));
        // Ints take code 2 and are written as Int32.
        Assert.Equal(("i", (byte)2, 7), (reader.ReadString(), reader.ReadByte(), reader.ReadInt32()));
        // Guids take code 6 and are written as their 16 raw bytes.
        Assert.Equal(("g", (byte)6, id), (reader.ReadString(), reader.ReadByte(), new Guid(reader.ReadBytes(16))));
        // The Uri falls back to code 1 and is written as its text.
        Assert.Equal(("o", (byte)1, "http://x/"), (reader.ReadString(), reader.ReadByte(), reader.ReadString()));
        // The reader ends exactly at the stream's end, so nothing extra is written.
        Assert.Equal(stream.Length, stream.Position);
    }

    [Fact]
    public void EmptyMetadataWritesZeroAndNullWriterThrows()
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);
        new Dictionary<string, object>().WriteToStream(writer);

        // An empty dictionary writes only the four zero bytes of its count.
        Assert.Equal(new byte[4], stream.ToArray());
        // A null writer throws ArgumentNullException rather than writing nothing.
        Assert.Throws<ArgumentNullException>(() => new Dictionary<string, object>().WriteToStream(null!));
    }

    [Theory]
    [InlineData(ConnectorStatus.Connected, HealthSeverity.Healthy)]
    [InlineData(ConnectorStatus.Degraded, HealthSeverity.Degraded)]
    [InlineData(ConnectorStatus.Connecting, HealthSeverity.Warning)]
    [InlineData(ConnectorStatus.Disconnected, HealthSeverity.Critical)]
    public void ConnectorStatusMapsToHealthSeverity(ConnectorStatus status, HealthSeverity expected)
    {
        // Connecting maps to Warning and Disconnected to Critical, so each status has its own
        // severity.
        Assert.Equal(expected, StatusMappingExtensions.ToHealthSeverity(status));
    }

    [Fact]
    public void CandlestickTimeframesConvertAndClassify()
    {
        Assert.Equal(TimeSpan.FromHours(4), CandlestickTimeframe.FourHours.ToTimeSpan());
        Assert.Equal("15m", CandlestickTimeframe.FifteenMinutes.ToDisplayString());
        // Parsing accepts "1H", so input need not match the "15m" display form letter for letter.
        // An unknown label such as "7m" throws.
        Assert.Equal(CandlestickTimeframe.OneHour, CandlestickTimeframeExtensions.FromDisplayString("1H"));
        Assert.Throws<ArgumentException>(() => CandlestickTimeframeExtensions.FromDisplayString("7m"));
        // One timeframe can belong to more than one trading class.
        Assert.True(CandlestickTimeframe.OneHour.IsDayTradingTimeframe() && CandlestickTimeframe.OneHour.IsSwingTradingTimeframe());
        Assert.True(CandlestickTimeframe.OneDay.IsPositionTradingTimeframe());
        Assert.False(CandlestickTimeframe.ThirtyMinutes.IsHighFrequency());
    }

    [Fact]
    public void ExceptionsCarryTheirCodes()
    {
        var id = Guid.NewGuid();

        // The code and message are fixed whatever arguments are passed.
        var limit = new RateLimitExceededException(id, id, default, "");
        Assert.Equal("OTS:00105", limit.Code);
        Assert.Equal("Rate limit exceeded.", limit.Message);
        // The code has the form OTS:<first>:<second>. A blank or whitespace part becomes
        // !Unknown!, so " " and "" both turn into it.
        Assert.Equal("OTS:!Unknown!:!Unknown!", StrategyBusinessException.Create(" ", "", "m", "d").Code);

        // EngineException fixes the first part to Engine, so "E1" gives OTS:Engine:E1.
        var engine = EngineException.Create("E1", "m", "d", pluginName: "Basket", strategyInstanceId: id);
        Assert.Equal("OTS:Engine:E1", engine.Code);
        Assert.Equal("d", engine.Details);
        // Optional named arguments are stored in Data under their own names.
        Assert.Equal("Basket", engine.Data["pluginName"]);
        Assert.Equal(id, engine.Data["strategyInstanceId"]);
        // Severity is trimmed and lower-cased, so " Warning " is stored as "warning".
        Assert.Equal("warning", StrategyBusinessException.Create("C", "X", "m", "d", severity: " Warning ").Data["severity"]);
    }
}
