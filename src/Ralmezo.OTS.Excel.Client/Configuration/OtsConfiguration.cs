/*
 * Loads the add-in's settings once, in the static constructor, from a .config file beside the
 * loaded XLL, and exposes them as static properties. Intervals, the log level and strategy types
 * replace their defaults only when present and valid. The named environment's host and SignalR
 * URLs become Current. SwitchEnvironment later rebuilds Current from the same settings under
 * another name, and the bootstrapper's ReloadServiceEndpoints reads it.
 */
using ExcelDna.Integration;
using Microsoft.CSharp.RuntimeBinder;
using Ralmezo.OTS.Common.Enums.Strategy;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.Versioning;

namespace Ralmezo.OTS.Excel.Client.Configuration;

[SupportedOSPlatform("windows")]
public static class OtsConfiguration
{
	private const string DefaultEnv = "Sandbox";

	/// <summary>
	/// Position of DiagnosticsLogLevel in DiagnosticLevels, for example DEBUG is 0 and CRITICAL is
	/// 4. Both get a valid index, because the constructor accepts only listed values.
	/// </summary>
	public static int DiagnosticLogLevel {
		get {
			return Array.IndexOf(DiagnosticLevels, DiagnosticsLogLevel);
		}
	}

	private static readonly KeyValueConfigurationCollection Settings;

	static OtsConfiguration()
	{
		// Example: an add-in loaded from C:\AddIns\Ots.xll reads C:\AddIns\Ots.xll.config.
		var configFilePath = ExcelDnaUtil.XllPath + ".config";
		var map = new ExeConfigurationFileMap { ExeConfigFilename = configFilePath };
		var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
		Settings = config.AppSettings.Settings;

		// 1. Load Active Environment
		var activeEnv = Settings["Ots.DefaultEnvironment"]?.Value ?? DefaultEnv;

		// 2. Load runtime tuning settings
		if(Settings["Ots.RibbonRefreshIntervalMs"] != null &&
				int.TryParse(Settings["Ots.RibbonRefreshIntervalMs"].Value, out var refreshMs))
		{
			RibbonRefreshIntervalMs = refreshMs;
		}

		if(Settings["Ots.HeartbeatMonitorIntervalSec"] != null &&
				int.TryParse(Settings["Ots.HeartbeatMonitorIntervalSec"].Value, out var heartbeatSec))
		{
			HeartbeatMonitorIntervalSec = heartbeatSec;
		}

		if(Settings["Ots.RtdUpdateIntervalMs"] != null &&
				int.TryParse(Settings["Ots.RtdUpdateIntervalMs"].Value, out var rtdMs))
		{
			RtdUpdateIntervalMs = rtdMs;
		}

		// 3. Load Diagnostics Log Level
		if(Settings["Ots.DiagnosticsLogLevel"] != null)
		{
			var logLevel = Settings["Ots.DiagnosticsLogLevel"].Value;
			// The match is exact and case-sensitive, so "debug" is ignored and INFO stays.
			if(Array.Exists(DiagnosticLevels, l => l == logLevel))
			{
				DiagnosticsLogLevel = logLevel;
			}
		}

		// 4. Load Available Strategy Types
		if(Settings["Ots.AvailablesStrategyTypes"] != null)
		{
			var strategyTypesRaw = Settings["Ots.AvailablesStrategyTypes"].Value;
			var selectedStrategies = new HashSet<StrategyType>();

			// Example: " hedge, Foo ,Hedge" trims and parses case-insensitively to {Hedge}.
			// Unparsable names are dropped and duplicates collapse. A key with no valid names
			// yields an empty set, which replaces the default.
			foreach(var type in strategyTypesRaw.Split(',')
					.Select(s => s.Trim())
					.Where(s => Enum.TryParse<StrategyType>(s, ignoreCase: true, out _))
					.Select(s => Enum.Parse<StrategyType>(s, ignoreCase: true)))
			{
				selectedStrategies.Add(type);
			}

			AvailableStrategyTypes = selectedStrategies;
		}
		// 5. Load environment endpoints
		LoadEnvironment(activeEnv);
	}

	public static int RibbonRefreshIntervalMs { get; private set; } = 200;
	public static int HeartbeatMonitorIntervalSec { get; private set; } = 15;
	public static int RtdUpdateIntervalMs { get; private set; } = 250;
	/// <summary>
	/// This class has no settings key for this value, so the bootstrapper's expiry timer always
	/// uses 60 minutes.
	/// </summary>
	public static int SessionExpirationMinutes { get; private set; } = 60;

	public static OtsEnvironment Current { get; private set; } = null!;
	public static string DiagnosticsLogLevel { get; private set; } = "INFO";
	public static string[] DiagnosticLevels { get; } = new[] { "DEBUG", "INFO", "WARN", "ERROR", "CRITICAL" };

	public static HashSet<StrategyType> AvailableStrategyTypes { get; private set; } =
		new HashSet<StrategyType>
		{
		StrategyType.Unknown,
		StrategyType.Hedge
		};

	public static void LoadEnvironment(string envName)
	{
		try
		{
			var host = Settings[$"Ots.{envName}.HostUrl"]?.Value ?? string.Empty;
			host = host.EndsWith('/') ? host : $"{host}/";
			var signalR = Settings[$"Ots.{envName}.SignalRUrl"]?.Value ?? string.Empty;
			signalR = signalR.EndsWith('/') ? signalR : $"{signalR}/";

			Current = new OtsEnvironment(envName, host, signalR);
		}
		catch
		{
			Current = new OtsEnvironment(DefaultEnv, string.Empty, string.Empty);
		}
	}

	public static void SwitchEnvironment(string envName)
	{
		LoadEnvironment(envName);
	}
}
