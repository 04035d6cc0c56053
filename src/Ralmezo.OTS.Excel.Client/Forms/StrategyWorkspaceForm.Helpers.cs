/*
 * Helpers for the strategy workspace form that turn text into control state and build its input
 * layout. Incoming payload strings are applied to numeric, check box, combo box or plain controls,
 * each by its own rules. Label-over-input cells and full-width section headers are added to
 * TableLayoutPanels, and leg inputs are recorded in a registry keyed by field name. Status text is
 * marshalled onto the UI thread and revealed on a telemetry tab. Symbol choices are narrowed to
 * those that all checked venues share. Teardown stops the refresh timer and unhooks the grid
 * selection handler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.Versioning;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ExcelDna.Integration;
using Ralmezo.OTS.Application.Contracts.RealtimeApi;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.WebSocket;

namespace Ralmezo.OTS.Excel.Client.Forms
{
    [SupportedOSPlatform("windows")]
    public sealed partial class StrategyWorkspaceForm : OtsBaseForm
    {
        private static void ApplyControlPayloadValue(Control ctrl, string val)
        {
            // Smart Track 1: Numerical Inputs
            if (ctrl is NumericUpDown nud && decimal.TryParse(val, out decimal dec))
            {
                // The parsed number is clamped to the control's Minimum and Maximum. A string that
                // does not parse falls through to the plain Text assignment at the end.
                SetNumeric(nud, dec);
                return;
            }

            // Smart Track 2: Boolean Binary Gates
            if (ctrl is CheckBox chk && bool.TryParse(val, out bool boolVal))
            {
                // Only text that bool.TryParse accepts ("true" or "false", in any case) reaches
                // here; any other text falls through to the plain Text assignment at the end.
                chk.Checked = boolVal;
                return;
            }

            // Smart Track 3: Enterprise Dropdown Paths
            if (ctrl is ComboBox cbo)
            {
                // First attempt direct numeric ID resolution
                if (int.TryParse(val, out int numericId))
                {
                    cbo.SelectedValue = numericId;
                }
                else
                {
                    // Safe pass: If data source is a ComboDto collection, seek pair by case-insensitive Name
                    IEnumerable<ComboDto>? dtoSource = cbo.DataSource as List<ComboDto>;
                    if (dtoSource != null)
                    {
                        var matched = dtoSource.FirstOrDefault(item => string.Equals(item.Name, val, StringComparison.OrdinalIgnoreCase));
                        if (matched != null)
                        {
                            cbo.SelectedValue = matched.Id;
                        }
                    }
                    else
                    {
                        // Fallback for non-bound elements
                        cbo.SelectedValue = val;
                    }
                }

                // Text matching fallback if SelectedValue did not resolve an item
                if (cbo.SelectedIndex == -1)
                {
                    int index = cbo.FindStringExact(val);
                    if (index != -1)
                    {
                        cbo.SelectedIndex = index;
                    }
                    else
                    {
                        cbo.Text = val;
                    }
                }
                return;
            }

            // Smart Track 4: Standard pass-through string values
            ctrl.Text = val;
        }

        /// <summary>
        /// Puts the label above the input in a one-column, two-row cell, then places that cell at
        /// (col, row) of the outer panel. The label gets the shared titleFont.
        /// </summary>
        private static void AppendRowLayoutControl(TableLayoutPanel panel, Label lbl, Control input, int col, int row)
        {
            TableLayoutPanel cellPanel = new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                ColumnCount = 1,
                RowCount = 2,
                Margin = new Padding(4, 4, 4, 8),
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink
            };
            cellPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            cellPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            lbl.Dock = DockStyle.Fill;
            lbl.AutoSize = true;
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            lbl.Margin = new Padding(0, 0, 0, 2);
            lbl.Font = titleFont;

            input.Dock = DockStyle.Fill;
            input.Margin = new Padding(0);

            cellPanel.Controls.Add(lbl, 0, 0);
            cellPanel.Controls.Add(input, 0, 1);
            panel.Controls.Add(cellPanel, col, row);
        }

        /// <summary>
        /// Builds the same label-over-input cell as AppendRowLayoutControl, but creates its own
        /// label in labelFont. It also stores the input under fieldName, so a second field with the
        /// same name replaces the first in the registry.
        /// </summary>
        private static void AddLegFieldRow(TableLayoutPanel panel, string fieldName, Control input, Dictionary<string, Control> registry, int column, int row)
        {
            Label lbl = new Label
            {
                Text = fieldName,
                ForeColor = Color.Black,
                AutoSize = true,
                Font = labelFont
            };

            TableLayoutPanel cellPanel = new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                ColumnCount = 1,
                RowCount = 2,
                Margin = new Padding(4, 4, 4, 8),
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink
            };
            cellPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            cellPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            lbl.Dock = DockStyle.Fill;
            lbl.AutoSize = true;
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            lbl.Margin = new Padding(0, 0, 0, 2);

            if (input is CheckBox)
            {
                // Left docking keeps a check box at its natural width instead of stretching it
                // across the cell.
                input.Dock = DockStyle.Left;
            }
            else
            {
                input.Dock = DockStyle.Fill;
            }
            input.Margin = new Padding(0);

            cellPanel.Controls.Add(lbl, 0, 0);
            cellPanel.Controls.Add(input, 0, 1);
            registry[fieldName] = input;
            panel.Controls.Add(cellPanel, column, row);
        }

        /// <summary>
        /// Uses two rows, one for the header text and one for a one-pixel rule, and advances row by
        /// 2. The caller's next control then lands below the divider. Both rows span every column
        /// of the panel.
        /// </summary>
        private static void AddSectionHeader(TableLayoutPanel panel, string title, ref int row)
        {
            // The section headline text label
            Label header = new Label
            {
                Text = title.ToUpperInvariant(),
                Font = new Font("Segoe UI", 8.5f, FontStyle.Bold),
                ForeColor = Color.DimGray,
                AutoSize = true,
                Margin = new Padding(4, 16, 4, 2)
            };
            panel.Controls.Add(header, 0, row);
            panel.SetColumnSpan(header, panel.ColumnCount);
            row++;

            // A custom raw rule separator line
            Label divider = new Label
            {
                Height = 1,
                BackColor = Color.LightGray,
                Dock = DockStyle.Fill,
                Margin = new Padding(4, 0, 4, 8)
            };
            panel.Controls.Add(divider, 0, row);
            panel.SetColumnSpan(divider, panel.ColumnCount);
            row++;
        }

        /// <summary>
        /// Parses "key=value;key=value" text. Entries without '=' are skipped, and the first '='
        /// splits, so "a=1;b=x=y" gives a:"1" and b:"x=y". A repeated key keeps its last value.
        /// Text with no valid pair returns an empty dictionary, not null.
        /// </summary>
        private static Dictionary<string, JsonElement>? ParseMetadataFromUI(string? metadataText)
        {
            if (string.IsNullOrWhiteSpace(metadataText)) return null;
            var result = new Dictionary<string, JsonElement>();

            foreach (var pair in metadataText.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                if (kv.Length == 2)
                {
                    string key = kv[0].Trim();
                    // Serializing the trimmed value first makes every entry a JSON string, even
                    // "1" or "true".
                    using var doc = JsonDocument.Parse(JsonSerializer.Serialize(kv[1].Trim()));
                    // Clone is needed because the JsonDocument is disposed at the end of each loop
                    // pass.
                    result[key] = doc.RootElement.Clone();
                }
            }
            return result;
        }

        private void DispatchStatusMessage(string message, bool isError = true)
        {
            // A call from a background thread is re-queued onto the UI thread and then returns, so
            // the controls are only touched on the thread that owns them.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => DispatchStatusMessage(message, isError)));
                return;
            }

            lblStatusMessageValue!.Text = message;
            lblStatusMessageValue.ForeColor = isError ? Color.DarkRed : Color.Black;

            // The flag stops the telemetry page from being inserted twice. Once shown, it stays
            // first and is selected on each message.
            if (!_isTelemetryTabVisible)
            {
                tabLegsContainer!.TabPages.Insert(0, telemetryPage!);
                _isTelemetryTabVisible = true;
            }

            tabLegsContainer!.SelectedTab = telemetryPage;
        }

        /// <summary>
        /// Takes the symbols of the first checked venue and keeps only those whose name, ignoring
        /// case, appears for every other checked venue. For example, venue A {BTC, ETH} and venue B
        /// {eth, SOL} give {ETH}, and the entry kept is A's item.
        /// </summary>
        private void RefreshMultipleVenueSymbolsList(CheckedListBox chkVenues, CheckedListBox chkSymbols, string? defaultTicker)
        {
            var selectedVenueIds = new List<Guid>();
            foreach (var item in chkVenues.CheckedItems)
            {
                if (item is ComboDto combo) selectedVenueIds.Add(combo.Value);
            }

            // The list is cleared before the early return, so unchecking all venues leaves it
            // empty.
            chkSymbols.Items.Clear();
            if (selectedVenueIds.Count == 0) return;

            var intersectedNames = _cacheService.GetCachedSymbolsByVenue(selectedVenueIds[0])?.ToList() ?? new List<ComboDto>();

            for (int i = 1; i < selectedVenueIds.Count; i++)
            {
                var currentVenueSymbols = _cacheService.GetCachedSymbolsByVenue(selectedVenueIds[i]) ?? new List<ComboDto>();
                intersectedNames = intersectedNames
                    .Where(baseSym => currentVenueSymbols.Any(currSym => currSym.Name.Equals(baseSym.Name, StringComparison.OrdinalIgnoreCase)))
                    .ToList();
            }

            if (intersectedNames.Count > 0)
            {
                chkSymbols.DisplayMember = nameof(ComboDto.Name);
                chkSymbols.ValueMember = nameof(ComboDto.Value);

                foreach (var item in intersectedNames)
                {
                    // Only the entry matching defaultTicker, ignoring case, starts checked. A null
                    // ticker checks nothing.
                    bool isMatch = defaultTicker != null && item.Name.Equals(defaultTicker, StringComparison.OrdinalIgnoreCase);
                    chkSymbols.Items.Add(item, isMatch);
                }
            }
        }

        /// <summary>
        /// Each call gets a new correlation id and the current UTC time, so every request carries
        /// its own metadata.
        /// </summary>
        private static ContractMetadata CreateMeta()
        {
            return new ContractMetadata(
                ContractVersion: "1.0",
                CorrelationId: CorrelationHelper.GetNew(),
                CreatedAtUtc: DateTime.UtcNow
            );
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Stopping the timer before the base closing logic keeps ticks from touching controls
            // while the window closes.
            if (_uiRefreshTimer != null)
            {
                _uiRefreshTimer.Stop();
                _uiRefreshTimer.Dispose();
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Returns fallback for null, for JSON values that are neither numbers nor parseable
        /// strings, and for anything Convert.ToDecimal rejects. JSON strings are parsed with the
        /// current culture.
        /// </summary>
        private static decimal TryGetDecimal(object? val, decimal fallback)
        {
            if (val == null) return fallback;
            if (val is JsonElement jsonElem)
            {
                if (jsonElem.ValueKind == JsonValueKind.Number) return jsonElem.GetDecimal();
                if (jsonElem.ValueKind == JsonValueKind.String && decimal.TryParse(jsonElem.GetString(), out decimal parsed)) return parsed;
                return fallback;
            }
            try
            {
                return Convert.ToDecimal(val);
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Matches each lowercase letter followed directly by an uppercase one, capturing both
        /// letters; "maxOrderSize" yields the matches "xO" and "rS".
        /// </summary>
        private static readonly Regex ParameterNamePattern = new("([a-z])([A-Z])", RegexOptions.Compiled);
        private static Regex ParameterNameRegex() => ParameterNamePattern;

        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (components != null)) components.Dispose();
            // Mono's grid clears its selection while it is disposed; that must not load an instance
            // into the closing window.
            dgvActiveInstances.SelectionChanged -= DgvActiveInstances_SelectionChanged;
            base.Dispose(disposing);
        }
    }
}
