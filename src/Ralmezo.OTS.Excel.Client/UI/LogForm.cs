using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Forms;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.UI;

/// <summary>
/// The session's diagnostic entries, newest first; entries logged while the window is open are
/// added as they come, on the window's own thread.
/// </summary>
public sealed class LogForm : OtsBaseForm
{
    private readonly DiagnosticManager _diag = OtsContainer.GetRequiredService<DiagnosticManager>();
    private readonly ListView lstEntries = new() { Name = "lstEntries", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };

    public LogForm()
    {
        Text = "Ralmezo OTS - Logs";
        Size = new Size(900, 480);
        lstEntries.Columns.Add("Time", 110);
        lstEntries.Columns.Add("Level", 80);
        lstEntries.Columns.Add("Message", 480);
        lstEntries.Columns.Add("Exception", 200);
        Controls.Add(lstEntries);

        foreach (var entry in _diag.Entries)
        {
            Append(entry);
        }
        _diag.EntryAdded += OnEntryAdded;
        FormClosed += (s, e) => _diag.EntryAdded -= OnEntryAdded;
    }

    private void OnEntryAdded(DiagnosticLogEntry entry)
    {
        if (IsHandleCreated && !IsDisposed)
        {
            BeginInvoke(new Action(() => Append(entry)));
        }
    }

    private void Append(DiagnosticLogEntry entry)
    {
        var item = new ListViewItem([entry.Timestamp.ToString("HH:mm:ss.fff"), entry.Level, entry.Message, entry.Exception?.Message ?? string.Empty])
        {
            ForeColor = entry.Level switch
            {
                "ERROR" or "CRITICAL" => Color.DarkRed,
                "WARN" => Color.DarkOrange,
                "DEBUG" => Color.Gray,
                _ => Color.Black
            }
        };
        // Newest first, so a new entry shows without scrolling: Mono scrolls a list by copying its
        // window and waiting for an X event that another window's thread may take, which hangs
        // every window.
        lstEntries.Items.Insert(0, item);
    }
}
