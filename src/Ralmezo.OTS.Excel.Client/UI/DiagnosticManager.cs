using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Excel.Client.Configuration;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.UI;

/// <summary>
/// The add-in's log and health state. Log is called from any thread and never throws; entries
/// below OtsConfiguration.DiagnosticLogLevel are dropped.
/// </summary>
public sealed class DiagnosticManager
{
    private readonly object _sync = new();
    private readonly List<DiagnosticLogEntry> _entries = new();

    /// <summary>Raised on the logging thread for each kept entry.</summary>
    public event Action<DiagnosticLogEntry>? EntryAdded;

    public StrategyEngineStatus? EngineStatus { get; set; }

    public string ConnectionStatus { get; set; } = "Disconnected";

    public IReadOnlyList<DiagnosticLogEntry> Entries
    {
        get
        {
            lock (_sync)
            {
                return _entries.ToList();
            }
        }
    }

    public void Log(string level, string message, Exception? ex = null)
    {
        try
        {
            if (Array.IndexOf(OtsConfiguration.DiagnosticLevels, level) < OtsConfiguration.DiagnosticLogLevel)
            {
                return;
            }

            var entry = new DiagnosticLogEntry(DateTime.Now, level, message, ex);
            lock (_sync)
            {
                _entries.Add(entry);
            }
            EntryAdded?.Invoke(entry);
        }
        catch
        {
            // Logging must never take the caller down.
        }
    }
}
