/*
 * Turns the workspace's dynamic controls into create DTOs, keeps the active-instance grid in step
 * with the cache, and paints live telemetry for the chosen instance. Parameter controls are read
 * per definition type by MapControlToParameterDto. Leg controls are held per leg name in
 * _legControlMap, and one of three capture methods reads them into StrategyLegCreateDto lists
 * numbered from 1. RefreshActiveInstancesGrid reconciles _localInstancesBindingList against cached
 * instances below Stopped, and HydrateActiveInstanceContext loads one instance into the form on
 * the UI thread and then calls RefreshSnapshotData. That method resolves any pending instance id,
 * reads a realtime snapshot, updates the grid row and labels, and applies the form state, while
 * _isGridLoadingContext is set whenever the grid is changed from code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ralmezo.OTS.Application.Contracts.MarketData;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Common.Enums.Trading;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;

namespace Ralmezo.OTS.Excel.Client.Forms;

public sealed partial class StrategyWorkspaceForm : OtsBaseForm
{
    #region Dynamic Construction

    /// <summary>
    /// The control is cast to the kind implied by the definition's type, so the caller must pass a
    /// CheckBox for boolean types and a NumericUpDown for decimal or integer types, or the cast
    /// throws InvalidCastException.
    /// </summary>
    private static StrategyParameterCreateDto MapControlToParameterDto(
        Control control,
        StrategyParameterOutputDto definition)
    {
        // Lower-casing lets "Int32" and "int32" both pick the integer branch. A null type becomes
        // empty text and falls to the string branch, which reads the control's Text.
        var type = definition.ParameterType?.ToLowerInvariant() ?? string.Empty;

        // The integer branch truncates toward zero, so 12.9 becomes 12, and a value outside int
        // range makes the decimal-to-int cast throw OverflowException.
        StrategyParameterCreateDto dto = type switch
        {
            "boolean" or "bool" => new StrategyParameterBoolDto
            {
                DefaultValue = ((CheckBox)control).Checked
            },

            "decimal" or "double" => new StrategyParameterDecimalDto
            {
                DefaultValue = ((NumericUpDown)control).Value
            },

            "long" or "int32" or "int64" or "int" => new StrategyParameterIntegerDto
            {
                DefaultValue = (int)((NumericUpDown)control).Value
            },

            _ => new StrategyParameterStringDto
            {
                DefaultValue = control.Text
            }
        };

        // The shared fields are set after the switch so that every DTO subtype receives them the
        // same way.
        dto.ParameterName = definition.ParameterName;
        dto.ParameterType = definition.ParameterType ?? string.Empty;
        // A blank or whitespace display name falls back to the parameter name, so "maxSpread" with
        // no display name is shown as "maxSpread".
        dto.DisplayName = !string.IsNullOrWhiteSpace(definition.DisplayName)
            ? definition.DisplayName
            : definition.ParameterName;
        dto.Description = definition.Description;

        return dto;
    }

    #endregion

    /// <summary>
    /// Reconciles the list in place instead of rebinding it, so rows that are still valid keep
    /// their objects and position. Instances of other definitions, and those at Stopped or later,
    /// are dropped. Nothing happens without a selected definition, and failures are logged and
    /// swallowed.
    /// </summary>
    private void RefreshActiveInstancesGrid()
    {
        if (_selectedDefinition == null)
        {
            return;
        }

        // Set for the whole reconciliation so selection changes raised by adding and removing rows
        // are recognisable as code-driven; the finally block clears it even on failure.
        _isGridLoadingContext = true;

        try
        {
            // Retrieve the current truth from the cache matching this selected strategy definition
            var cacheInstances = _cacheService.GetAllStrategyInstances()
                .Where(i => i.StrategyDefinitionId == _selectedDefinition.Id && i.Status < StrategyInstanceStatus.Stopped)
                .ToList();

            // 1. Structural Reconciliation: Remove any items from the BindingList that are no longer valid or present
            for (int i = _localInstancesBindingList.Count - 1; i >= 0; i--)
            {
                // The loop walks from the end because RemoveAt shifts later items down. With three
                // rows, removing index 2 and then index 1 never skips a row.
                var currentItem = _localInstancesBindingList[i];
                if (!cacheInstances.Any(cacheItem => cacheItem.Id == currentItem.Id))
                {
                    _localInstancesBindingList.RemoveAt(i);
                }
            }

            // 2. Structural Reconciliation: Add new items from cache that are missing in the grid
            foreach (var cacheItem in cacheInstances)
            {
                // Matching is by Id only, so an already listed item is kept as it is; its Status
                // is overwritten later in RefreshSnapshotData.
                if (!_localInstancesBindingList.Any(listItem => listItem.Id == cacheItem.Id))
                {
                    _localInstancesBindingList.Add(cacheItem);
                }
            }

            // If there are no active instances left, clear out the telemetry header context labels
            if (_localInstancesBindingList.Count == 0)
            {
                // With no rows left, the header shows an offline state and ApplyFormState receives
                // null.
                _activeInstance = null;
                lblTelemetryInstanceNameValue.Text = "None loaded";
                lblStatusValue.Text = "OFFLINE";
                lblStatusValue.ForeColor = Color.Gray;
                ApplyFormState(null);
            }
            else if (_activeInstance == null)
            {
                // Clear selection if the user has multiple lifecycle cards active but hasn't double-clicked one context yet
                dgvActiveInstances.ClearSelection();
            }
        }
        catch (Exception ex)
        {
            // Only the message goes into the text, and the exception object is passed alongside
            // for full detail.
            _diag.Log("ERROR", "Grid structural reconciliation pipeline failed: " + ex.Message, ex);
        }
        finally
        {
            _isGridLoadingContext = false;
        }
    }

    /// <summary>
    /// All work is posted with BeginInvoke so it runs on the UI thread after the current event
    /// finishes. The instance is read from the cache at that time, so an id that has left the cache
    /// does nothing.
    /// </summary>
    private void HydrateActiveInstanceContext(Guid instanceId)
    {
        BeginInvoke(() =>
        {
            var instance = _cacheService.GetStrategyInstance(instanceId);
            if (instance == null)
            {
                return;
            }

            _activeInstance = instance;
            txtInstanceName.Text = instance.Name;

            // Lock the Portfolio inputs for proxy strategies like "Dollar Hedge"
            bool isProtectingPlugin = _selectedDefinition?.PluginName == "Dollar Hedge";
            cmbPortfolio.Enabled = !isProtectingPlugin;

            // An instance with no portfolio, or with Guid.Empty, clears the combo and disables it
            // whatever the plugin is.
            if (instance.PortfolioId.HasValue && instance.PortfolioId.Value != Guid.Empty)
            {
                cmbPortfolio.SelectedValue = instance.PortfolioId;
            }
            else
            {
                cmbPortfolio.SelectedValue = string.Empty;
                cmbPortfolio.Enabled = false;
            }

            if (instance.RiskParametersDto != null)
            {
                // Risk fields are only overwritten when the instance carries risk parameters;
                // otherwise the earlier values stay on screen.
                PopulateRiskDefaults(instance.RiskParametersDto);
            }

            // POPULATE CUSTOM RUNTIME CONFIG BOXES FROM INSTANCE PAYLOAD
            var runtimeConfig = instance.RuntimeParameters;
            if (runtimeConfig != null)
            {
                // Only keys that have a control in _paramControlMap are applied, and runtime keys
                // without a control are ignored.
                foreach (var kvp in _paramControlMap)
                {
                    var match = runtimeConfig.FirstOrDefault(p => p.Key == kvp.Key);
                    // When the key is missing, FirstOrDefault returns the default pair whose Key
                    // is null, which is what this check detects. The value reaches
                    // ApplyControlPayloadValue as text through ToString.
                    if (match.Key != null)
                    {
                        ApplyControlPayloadValue(kvp.Value, match.Value.ToString());
                    }
                }
            }

            // This runs after _activeInstance is set, so the telemetry read targets the newly
            // loaded instance.
            RefreshSnapshotData();

            // Programmatically highlight the corresponding row in the master grid if it is still present
            foreach (DataGridViewRow row in dgvActiveInstances.Rows)
            {
                var rowValue = row.Cells["Id"].Value;
                // Cell values that are not a Guid, including null, become null and never match.
                var rowId = rowValue is Guid g ? g : (Guid?)null;
                if (rowId == instanceId)
                {
                    // The selection raised here must not hydrate the instance again, which would
                    // queue this same work once more (Mono raises it even for the current cell).
                    _isGridLoadingContext = true;
                    row.Selected = true;
                    dgvActiveInstances.CurrentCell = row.Cells[0];
                    _isGridLoadingContext = false;
                    break;
                }
            }

            // Forces an immediate repaint before switching to the telemetry tab.
            Refresh();
            tabLegsContainer.SelectedTab = telemetryPage;
        });
    }

    #region Lifecycle Polling Loop

    /// <summary>
    /// Rebinds a leg's symbol combo to the cached symbols for the selected venue and symbol type. A
    /// missing venue or type, or a venue value that is not a Guid, leaves the combo unbound.
    /// </summary>
    private void HandleLegSymbolFiltering(
        ComboBox cmbVenue,
        ComboBox cmbSymbol,
        ComboBox cmbSymbolType)
    {
        if (cmbVenue.SelectedValue == null
            || cmbSymbolType.SelectedValue == null)
        {
            cmbSymbol.DataSource = null;
            return;
        }

        // The venue value may arrive as a Guid or as its string form. Anything else maps to
        // Guid.Empty, which the next check rejects.
        var venueId = cmbVenue.SelectedValue switch
        {
            Guid g => g,
            string s when Guid.TryParse(s, out var parsed) => parsed,
            _ => Guid.Empty
        };

        if (venueId == Guid.Empty)
        {
            cmbSymbol.DataSource = null;
            return;
        }

        // The selected type value goes through Convert.ToInt32 and is then cast to the enum, so a
        // value that cannot convert throws.
        var targetType = (SymbolType)Convert.ToInt32(cmbSymbolType.SelectedValue);

        var filteredSymbols = _cacheService.GetCachedSymbolsByVenue(venueId, targetType);

        // The data source is cleared first, so the new member names are set while unbound and take
        // effect when the filtered list is attached.
        cmbSymbol.DataSource = null;
        cmbSymbol.DisplayMember = "Name";
        cmbSymbol.ValueMember = "Value";
        cmbSymbol.DataSource = filteredSymbols;
    }

    #endregion

    #region Payload Capture Logic

    /// <summary>
    /// Builds one market, day-long leg with zero quantity for each entry in _legControlMap,
    /// numbered in map order starting at 1. Every captioned control looked up here must exist and
    /// be of the kind it is cast to.
    /// </summary>
    private List<StrategyLegCreateDto> CaptureRalmezoArbitrageLegs()
    {
        var legs = new List<StrategyLegCreateDto>();
        var sequenceCounter = 1;

        foreach (var entry in _legControlMap)
        {
            // Role text is parsed case-insensitively, and the parse result is not checked, so
            // unparsable text leaves role at the enum's default value.
            var legControls = entry.Value;

            // Extract execution role mapping back to enum
            Enum.TryParse(legControls["Execution Role"].Text, true, out StrategyRole role);

            // Extract bitwise market data flags
            var streamFlags = MarketDataStream.None;
            var dataStreamBox = (CheckedListBox)legControls["Market Data Stream"];

            // Checked streams are OR-ed into one flag value. For example, streams with bits 1 and
            // 2 give 3, and no checks leaves None.
            foreach (MarketDataStream checkedStream in dataStreamBox.CheckedItems)
            {
                var flagToAdd = (MarketDataStream)checkedStream;
                streamFlags |= flagToAdd;
            }

            // Extract core routing reference keys
            var primaryInstrumentId = ((ComboBox)legControls["Instrument Key"]).SelectedValue switch
            {
                var v when v is Guid g => g,
                _ => Guid.Empty
            };

            // Parse optional order book sizing
            int? depthLimit = int.TryParse(legControls["Order Book Max Depth"].Text, out var parsed)
                ? parsed
                : null;

            // Multi-Venue dynamic routing extraction
            var activeVenues = new List<Guid>();
            var venueControl = legControls["Venue Pools"];

            // A CheckedListBox gives any number of venues and a ComboBox gives at most one. Any
            // other control kind, or no Guid selection, yields an empty pool.
            if (venueControl is CheckedListBox venueCheckBox)
            {
                // Check if multiple boxes are checked (Multi-Venue Strategies like Mass Quote Making)
                foreach (var item in venueCheckBox.CheckedItems)
                {
                    // Checked items that are not ComboDto are skipped and do not enter the pool.
                    if (item is ComboDto resourceDto)
                    {
                        var venueId = resourceDto.Value;
                        activeVenues.Add(venueId);
                    }
                }
            }
            else if (venueControl is ComboBox singleComboBox)
            {
                // Check if a single dropdown is selected (Single-Venue Strategies like Ralmezo Arbitrage)
                if (singleComboBox.SelectedValue is Guid singleVenueId)
                {
                    activeVenues.Add(singleVenueId);
                }
            }

            // The leg name is the map key. SymbolId is Guid.Empty when the instrument combo has no
            // Guid selected, and Metadata comes from the leg's metadata text box.
            legs.Add(new StrategyLegCreateDto
            {
                Name = entry.Key,
                SequenceNumber = sequenceCounter++,
                StrategyRole = role,
                SymbolId = primaryInstrumentId,
                StrategyGroup = legControls["Strategy Group"].Text,
                MarketDataStream = streamFlags,
                OrderBookMaxDepth = depthLimit,
                ExecutionCondition = legControls["Execution Condition"].Text,
                IsActive = ((CheckBox)legControls["Active State"]).Checked,

                // Pipe the extracted venues straight into the dedicated relationship pivot bucket
                VenuePool = activeVenues,

                OrderType = OrderType.Market,
                QuantityValue = 0m,
                TimeInForce = TimeInForce.Day,
                Metadata = ParseMetadataFromUI(legControls["Leg Metadata"].Text)
            });
        }

        return legs;
    }

    /// <summary>
    /// Reads the same controls as the market-order capture, but emits limit orders with
    /// ImmediateOrCancel and an OrderBookSide taken from the leg's Order Side combo.
    /// </summary>
    private List<StrategyLegCreateDto> CaptureStableFxArbitrageLegs()
    {
        var legs = new List<StrategyLegCreateDto>();
        var sequenceCounter = 1;

        foreach (var entry in _legControlMap)
        {
            var legControls = entry.Value;

            // Execution Role mapping
            Enum.TryParse(legControls["Execution Role"].Text, true, out StrategyRole role);

            // Market Data Flags
            var streamFlags = MarketDataStream.None;
            var dataStreamBox = (CheckedListBox)legControls["Market Data Stream"];
            foreach (MarketDataStream checkedStream in dataStreamBox.CheckedItems)
            {
                streamFlags |= checkedStream;
            }

            // Extract core routing reference keys
            var primaryInstrumentId = ((ComboBox)legControls["Instrument Key"]).SelectedValue switch
            {
                var v when v is Guid g => g,
                _ => Guid.Empty
            };

            // Blank or non-numeric text gives null, so no depth limit is sent. For example, "10"
            // gives 10 and "abc" gives null.
            int? depthLimit = int.TryParse(legControls["Order Book Max Depth"].Text, out var parsed)
                ? parsed
                : null;

            // Multi-Venue dynamic routing extraction
            var activeVenues = new List<Guid>();
            var venueControl = legControls["Venue Pools"];

            if (venueControl is CheckedListBox venueCheckBox)
            {
                // Check if multiple boxes are checked (Multi-Venue Strategies like Mass Quote Making)
                foreach (var item in venueCheckBox.CheckedItems)
                {
                    if (item is ComboDto resourceDto)
                    {
                        var venueId = resourceDto.Value;
                        activeVenues.Add(venueId);
                    }
                }
            }
            else if (venueControl is ComboBox singleComboBox)
            {
                // Check if a single dropdown is selected (Single-Venue Strategies like Ralmezo Arbitrage)
                if (singleComboBox.SelectedValue is Guid singleVenueId)
                {
                    activeVenues.Add(singleVenueId);
                }
            }

            // Both combos are cast directly, so these captions must hold ComboBox controls.
            var orderSideBox = (ComboBox)legControls["Order Side"];
            var instrumentTypeBox = (ComboBox)legControls["Instrument Type"];

            // When the order side is not an int, side value 1 is used. The side goes into the leg's
            // OrderBookSide, whose Bid (1) and Ask (2) match Buy (1) and Sell (2).
            var orderSideValue = orderSideBox.SelectedValue switch
            {
                int sideVal => sideVal,
                _ => 1
            };

            var instrumentTypeValue = instrumentTypeBox.SelectedItem?.ToString();

            // OrderBookSide takes the side number unchanged, so a selected 2 becomes side 2 and an
            // unselected combo gives 1.
            legs.Add(new StrategyLegCreateDto
            {
                Name = entry.Key,
                SequenceNumber = sequenceCounter++,
                StrategyRole = role,
                SymbolId = primaryInstrumentId,
                StrategyGroup = legControls["Strategy Group"].Text,
                MarketDataStream = streamFlags,
                OrderBookMaxDepth = depthLimit,
                ExecutionCondition = legControls["Execution Condition"].Text,
                IsActive = ((CheckBox)legControls["Active State"]).Checked,

                VenuePool = activeVenues,

                OrderType = OrderType.Limit,
                QuantityValue = 0m,
                TimeInForce = TimeInForce.ImmediateOrCancel,
                OrderBookSide = (OrderBookSide)orderSideValue,
                Metadata = ParseMetadataFromUI(legControls["Leg Metadata"].Text)
            });
        }

        return legs;
    }

    /// <summary>
    /// Emits one leg DTO for each checked instrument in each leg. A leg with three checked
    /// instruments yields three DTOs that share its name and carry consecutive sequence numbers. An
    /// active leg with no instruments throws before the legs after it are read.
    /// </summary>
    private List<StrategyLegCreateDto> CaptureBasketLegs()
    {
        var legs = new List<StrategyLegCreateDto>();
        var sequenceCounter = 1;

        // Tracking aggregators for client-side structural validation of weights
        decimal totalLeadWeight = 0.0m;
        decimal totalFollowWeight = 0.0m;
        var hasLeadLegs = false;
        var hasFollowLegs = false;

        foreach (var entry in _legControlMap)
        {
            var legControls = entry.Value;

            // 1. Evaluate active status first
            var isActive = ((CheckBox)legControls["Active State"]).Checked;

            // Execution Role mapping
            Enum.TryParse(legControls["Execution Role"].Text, true, out StrategyRole role);

            // Null metadata becomes an empty dictionary, so the per-instrument copies below always
            // have a source.
            var metadata = ParseMetadataFromUI(legControls["Leg Metadata"].Text)
                           ?? [];

            // Market Data Flags
            var streamFlags = MarketDataStream.None;
            var dataStreamBox = (CheckedListBox)legControls["Market Data Stream"];
            foreach (MarketDataStream checkedStream in dataStreamBox.CheckedItems)
            {
                streamFlags |= checkedStream;
            }

            int? depthLimit = int.TryParse(legControls["Order Book Max Depth"].Text, out var parsed)
                ? parsed
                : null;

            var activeVenues = new List<Guid>();
            var venueControl = legControls["Venue Pools"];

            if (venueControl is CheckedListBox venueCheckBox)
            {
                // Check if multiple boxes are checked (Multi-Venue Strategies like Mass Quote Making)
                foreach (var item in venueCheckBox.CheckedItems)
                {
                    if (item is ComboDto resourceDto)
                    {
                        var venueId = resourceDto.Value;
                        activeVenues.Add(venueId);
                    }
                }
            }
            else if (venueControl is ComboBox singleComboBox)
            {
                // Check if a single dropdown is selected (Single-Venue Strategies like Ralmezo Arbitrage)
                if (singleComboBox.SelectedValue is Guid singleVenueId)
                {
                    activeVenues.Add(singleVenueId);
                }
            }

            // Legs whose Instrument Key control is not a CheckedListBox produce no DTOs at all.
            if (legControls["Instrument Key"] is CheckedListBox instrumentKeyBox)
            {
                // Only active legs must have an instrument checked; an inactive leg with nothing
                // checked simply adds no DTOs.
                if (isActive && instrumentKeyBox.CheckedItems.Count == 0)
                {
                    throw new InvalidOperationException(
                        $"Validation Error: At least one Instrument Key must be selected for the leg {role} " +
                        $"'{entry.Key}'.");
                }

                foreach (var item in instrumentKeyBox.CheckedItems)
                {
                    if (item is not ComboDto instrumentDto)
                    {
                        continue;
                    }

                    var instrumentId = instrumentDto.Value;

                    // Each DTO receives its own copy of the metadata dictionary, so changing one
                    // instrument's metadata does not reach its siblings.
                    legs.Add(new StrategyLegCreateDto
                    {
                        Name = entry.Key,
                        SequenceNumber = sequenceCounter++,
                        StrategyRole = role,
                        SymbolId = instrumentId,
                        StrategyGroup = legControls["Strategy Group"].Text,
                        MarketDataStream = streamFlags,
                        OrderBookMaxDepth = depthLimit,
                        ExecutionCondition = legControls["Execution Condition"].Text,
                        IsActive = isActive,
                        VenuePool = activeVenues,
                        OrderType = OrderType.Limit,
                        QuantityValue = 0m,
                        TimeInForce = TimeInForce.ImmediateOrCancel,
                        Metadata = new Dictionary<string, JsonElement>(metadata)
                    });
                }
            }
        }

        // When its flag is set, the lead total must equal 1.0 exactly. The message shows it as a
        // percentage, so 0.95 reads 95.00%.
        if (hasLeadLegs && totalLeadWeight != 1.0m)
        {
            throw new InvalidOperationException(
                $"Invalid Basket Allocation: The sum of the weights of the active LEAD legs totals " +
                $"{totalLeadWeight * 100:N2}%. It must be exactly 100.00%.");
        }

        // The follow-side rule is the same: a total of 0.5 is reported as 50.00% and rejected.
        if (hasFollowLegs && totalFollowWeight != 1.0m)
        {
            throw new InvalidOperationException(
                $"Invalid Basket Allocation: The sum of the weights of the active FOLLOW legs totals " +
                $"{totalFollowWeight * 100:N2}%. It must be exactly 100.00%.");
        }

        return legs;
    }

    #endregion

    #region Dynamic Telemetry Renderer

    /// <summary>
    /// Resolves a pending instance first, then stops early if there is no active instance or no
    /// snapshot. After that it writes the parsed status back into the grid item, updates the header
    /// and PnL labels, and applies the form state.
    /// </summary>
    private void RefreshSnapshotData()
    {
        // --- 1. INTERCEPT NEW PENDING GENERATION TARGETS ---
        if (_pendingInstanceId.HasValue)
        {
            // The pending id stays set while the instance is missing from the cache, so each later
            // call retries until it appears.
            var activated = _cacheService.GetStrategyInstance(_pendingInstanceId.Value);
            if (activated != null)
            {
                _activeInstance = activated;
                _pendingInstanceId = null;

                // The grid refresh nulls the active instance when the selected definition does not
                // list it, so the state is read from the field only after it.
                RefreshActiveInstancesGrid();
                ApplyFormState();
            }
            else
            {
                // Instance is not yet in the cache. Show a waiting state until it arrives.
                lblStatusValue.Text = "WAITING SYNC...";
                lblStatusValue.ForeColor = Color.DarkOrange;
                return;
            }
        }

        // Without an active instance the labels keep whatever they last showed.
        if (_activeInstance == null)
        {
            return;
        }

        // 1. Fetch Live Telemetry from the RealtimeApi
        var snapshot = _realtimeApi.GetSnapshot(_activeInstance.Id);

        if (snapshot == null)
        {
            return;
        }

        // 2. Locate the source of truth inside your local BindingList
        var cachedInstanceInList = _localInstancesBindingList
            .FirstOrDefault(i => i.Id == _activeInstance.Id);

        // The grid item's status changes only when the snapshot text parses as a status;
        // unparsable text is still shown in the header label below.
        if (cachedInstanceInList != null
            && Enum.TryParse<StrategyInstanceStatus>(snapshot.Status, true, out var parsedStatus))
        {
            cachedInstanceInList.Status = parsedStatus;

            // Programmatically trigger a row refresh so the grid repaints the status cell
            var rowIndex = _localInstancesBindingList.IndexOf(cachedInstanceInList);
            if (rowIndex >= 0)
            {
                // ResetItem raises an item-changed notification for that index so the bound grid
                // repaints the status cell.
                _localInstancesBindingList.ResetItem(rowIndex);
            }
        }

        // 3. Update the active form telemetry header context labels
        lblTelemetryInstanceNameValue.Text = _activeInstance.Name;
        lblStatusValue.Text = snapshot.Status.ToUpperInvariant();
        // Colour is chosen from the upper-cased status, and any status not listed shows in gray.
        lblStatusValue.ForeColor = snapshot.Status.ToUpperInvariant() switch
        {
            "STARTED" => Color.DarkGreen,
            "PAUSED" => Color.DarkOrange,
            "MISMATCHED" or "STOPPED" or "FAULTED" => Color.Red,
            _ => Color.Gray
        };
        // A null PnL is shown as 0.00 in green, because zero counts as non-negative. N2 adds group
        // separators and two decimals under the current culture.
        lblObjectivePnlValue.Text = (snapshot.ObjectivePnL ?? 0m).ToString("N2");
        lblObjectivePnlValue.ForeColor = (snapshot.ObjectivePnL ?? 0m) >= 0m ? Color.DarkGreen : Color.Red;

        lblRealizedPnlValue.Text = (snapshot.RealizedPnl ?? 0m).ToString("N2");
        lblRealizedPnlValue.ForeColor = (snapshot.RealizedPnl ?? 0m) >= 0m ? Color.DarkGreen : Color.Red;

        lblUnrealizedPnlValue.Text = (snapshot.UnrealizedPnl ?? 0m).ToString("N2");
        lblUnrealizedPnlValue.ForeColor = (snapshot.UnrealizedPnl ?? 0m) >= 0m ? Color.DarkGreen : Color.Red;

        lblTradesValue.Text = snapshot.TotalTradesCount.ToString();
        lblOrdersValue.Text = snapshot.OpenOrdersCount.ToString();
        // Times show milliseconds, such as 14:03:07.250, and a null time shows "Never".
        lblLastOrderValue.Text = snapshot.LastOrderAt?.ToString("HH:mm:ss.fff") ?? "Never";
        lblLastTradeValue.Text = snapshot.LastFillAt?.ToString("HH:mm:ss.fff") ?? "Never";

        // The message label is only overwritten when the snapshot carries an action message, so an
        // older message stays otherwise.
        if (snapshot != null && !string.IsNullOrWhiteSpace(snapshot.ActionMessage))
        {
            // A missing time or code is shown as "-", and the time includes the short day name.
            var actionTimestamp = snapshot.ActionAt == null
                ? "-"
                : snapshot.ActionAt.Value.ToString("ddd dd-MM-yyyy HH:mm:ss.fff");

            var actionCode = snapshot.ActionCode ?? "-";

            lblStatusMessageValue.Text =
                $"{actionCode} occurred at {actionTimestamp} (UTC){Environment.NewLine}{Environment.NewLine}{snapshot.ActionMessage}";
        }

        if (snapshot != null
            && Enum.TryParse<StrategyInstanceStatus>(snapshot.Status, true, out var statusValue))
        {
            // The form state is applied last, from the same status text, and only when it parses.
            ApplyFormState(statusValue);
        }
    }

    /// <summary>
    /// Does nothing without both an active instance and a selected definition. Otherwise it clears
    /// the message label, logs the command, and awaits coreCall with the instance id. A failure is
    /// logged, written to the message label, brought forward on the telemetry tab, and passed to
    /// DispatchStatusMessage, and it is not rethrown.
    /// </summary>
    private async Task DispatchLifecycleCommand(string action, Func<Guid, Task> coreCall)
    {
        if (_activeInstance == null || _selectedDefinition == null)
        {
            return;
        }

        // The name and type are captured before the await, so the messages keep them even if the
        // selection changes while the call runs.
        var instanceName = _activeInstance.Name;
        var strategyType = _selectedDefinition.Name;

        try
        {
            lblStatusMessageValue.Text = string.Empty;

            _diag.Log(
                "INFO",
                $"Executing lifecycle transaction [{action}] for flight instance '{instanceName}' " +
                $"[Type: {strategyType}].",
                null);

            // The id is read from _activeInstance at the moment of the call.
            await coreCall(_activeInstance.Id);
        }
        catch (Exception ex)
        {
            var message =
                $"Lifecycle Execution Fault [{action}] on '{instanceName}' [{strategyType}]: {ex.Message}";

            _diag.Log("ERROR", message, ex);
            lblStatusMessageValue.Text = message;
            tabLegsContainer.SelectedTab = telemetryPage;
            DispatchStatusMessage(message, true);

            _diag.Log(
                "ERROR",
                $"The lifecycle action [{action}] was rejected or failed for strategy '{instanceName}' " +
                $"({strategyType}):\n\n{ex.Message}",
                ex);
        }
    }

    #endregion
}
