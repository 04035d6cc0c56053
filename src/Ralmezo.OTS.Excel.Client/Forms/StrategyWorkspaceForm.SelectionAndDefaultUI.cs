using Ralmezo.OTS.Application.Contracts.Orders;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Excel.Client.Services;
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Http.Json;
using System.Text.Json;
using System.Windows.Forms;
using Ralmezo.OTS.Common.Enums.MarketData;

namespace Ralmezo.OTS.Excel.Client.Forms;

public sealed partial class StrategyWorkspaceForm : OtsBaseForm
{
    /// <summary>
    /// Runs when the user picks a definition: it rebuilds every dynamic tab and control map for
    /// that definition, then reloads the active-instances grid.
    /// </summary>
    private void CmbDefinitions_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Selection changes raised while LoadWorkspaceInitialData binds the combo are ignored, so
        // the UI is not rebuilt during initial binding.
        if (_isGridLoadingContext || cmbDefinitions.SelectedItem is not StrategyDefinitionDto definition)
            return;

        _selectedDefinition = definition;

        // Update read-only info labels dynamically
        lblDefDescription.Text = definition.Description;
        txtDefType.Text = definition.Type.ToString();
        txtDefModule.Text = definition.PluginName;
        txtDefVersion.Text = definition.ParameterSchemaVersion.ToString();

        // Force the portfolio combo to null for the 'Dollar Hedge' definition
        bool isHedgeAlgo = (definition.PluginName == "Dollar Hedge");
        cmbPortfolio.Enabled = !isHedgeAlgo;
        if (isHedgeAlgo)
        {
            // SelectedIndex -1 leaves the portfolio empty, so a hedge instance is created with no
            // portfolio even if one was chosen before.
            cmbPortfolio.SelectedIndex = -1;
        }

        // Wipe out past Local UI arrays cleanly
        _localInstancesBindingList.Clear();

        // Layout is suspended while tabs are removed and added, so the tab control lays out once
        // at ResumeLayout(true) instead of on every page change.
        tabLegsContainer.SuspendLayout();

        // Remove previous legs tabs (but bookend the permanent RISK PARAMETERS and MONITORING tabs)
        for (int i = tabLegsContainer.TabPages.Count - 1; i >= 0; i--)
        {
            // The loop walks backwards because RemoveAt shifts later indexes down. Going forwards
            // would skip the page that follows each removed one.
            var page = tabLegsContainer.TabPages[i];
            if (page != telemetryPage && page != riskPage)
            {
                tabLegsContainer.TabPages.RemoveAt(i);
            }
        }

        // Both maps are keyed by names from the previous definition. Clearing them before the
        // builders run keeps stale controls out of later reads.
        _paramControlMap.Clear();
        _legControlMap.Clear();


        // Retrieve cached reference dependencies
        var availableVenues = _cacheService.GetCachedVenues();

        // Update text field centralized loader definition
        txtInstanceName.Text = definition.Name;

        // The dispatch matches PluginName exactly, case included. Any name not listed here,
        // including a different spelling, gets the generic layout.
        switch (definition.PluginName)
        {
            case "Dollar Hedge":
                // This is the case where the Hedge algorthm is available.
                BuildHedgeUI(definition.Parameters, definition.Legs, availableVenues);
                break;
            case "Ralmezo Arbitrage":
                BuildRalmezoArbitrageUI(definition.Parameters, definition.Legs, availableVenues);
                break;
            case "StableFx Arbitrage":
                BuildStableFxArbitrageUI(definition.Parameters, definition.Legs, availableVenues);
                break;
            case "Basket":
                BuildBasketUI(definition.Parameters, definition.Legs, availableVenues);
                break;
            default:
                BuildDefaultStrategyUI(definition.Parameters, definition.Legs, availableVenues);
                break;
        }

        // ResumeLayout(true) is called only after the builder adds every parameter and leg tab, so
        // the new pages are measured together.
        tabLegsContainer.ResumeLayout(true);

        // Re-populate the static Risk Parameters tabs if presented in the definition
        if (definition.RiskParameters != null)
        {
            // Risk defaults are filled only after the builders have run. When RiskParameters is
            // null, the risk tab keeps whatever values it already holds.
            PopulateRiskDefaults(definition.RiskParameters);
        }

        // Force a repaint of the form.
        this.Refresh();

        // Because strategy definitions are now confirmed, we can pull the list of active strategy instances
        // into the dgvActiveInstances grid for visual verification.
        RefreshActiveInstancesGrid();
    }

    /// <summary>
    /// Loads the instance in the current row. A row is used only when its "Id" cell holds a Guid,
    /// so null or other cell values are skipped.
    /// </summary>
    private void DgvActiveInstances_SelectionChanged(object sender, System.EventArgs e)
    {
        // Skip structural evaluation if we are currently repopulating the DataSource in the background
        if (_isGridLoadingContext) return;

        if (dgvActiveInstances.CurrentRow != null)
        {
            var cellValue = dgvActiveInstances.CurrentRow.Cells["Id"].Value;

            if (cellValue is Guid selectedInstanceId)
            {
                // Load the selected instance with its strongly-typed ID
                HydrateActiveInstanceContext(selectedInstanceId);
            }
        }
    }

    /// <summary>
    /// The guard flag is set while the combos are bound, because setting DataSource fires
    /// SelectedIndexChanged. The finally block clears the flag even if a cache call throws.
    /// </summary>
    private void LoadWorkspaceInitialData()
    {
        _isGridLoadingContext = true;
        try
        {
            var definitions = _cacheService.GetAllStrategyDefinitions();

            var ports = _cacheService.GetAllPortfolios();
            cmbPortfolio.DataSource = ports;
            cmbPortfolio.DisplayMember = "Name";
            cmbPortfolio.ValueMember = "Id";

            // Definitions are bound after portfolios, so when the definition handler runs, the
            // portfolio combo is already populated and can be cleared for the hedge.
            cmbDefinitions.DataSource = definitions;
            cmbDefinitions.DisplayMember = "Name";
            cmbDefinitions.ValueMember = "Id";
        }
        finally
        {
            _isGridLoadingContext = false;
        }
    }

    /// <summary>
    /// Passing null means creation mode, with no instance loaded. Otherwise the status picks one
    /// button set. A status found in none of the sets leaves every button as it was.
    /// </summary>
    private void ApplyFormState(StrategyInstanceStatus? currentStatus)
    {
        // --- 1. Ownership & Guard Checks ---
        bool isHedgeDefinition = _selectedDefinition?.PluginName == "Dollar Hedge";
        // The grid is scanned on every call, so the Create button reflects the rows bound at that
        // moment.
        bool hasActiveHedgeInGrid = CheckActiveInstancesInGrid();

        bool isNewRecord = currentStatus == null;
        // The state checks are tested in order: new, final, ready, paused, running. If a status is
        // in more than one set, the earlier branch wins.
        bool isFinalState = currentStatus.HasValue && FinalStatuses.Contains(currentStatus.Value);
        bool isReady = currentStatus.HasValue && currentStatus == StrategyInstanceStatus.Started;
        bool isPaused = currentStatus.HasValue && PausedStatuses.Contains(currentStatus.Value);
        bool isRunning = currentStatus.HasValue && RunningStatuses.Contains(currentStatus.Value);

        // --- 2. Manage The Read-Only Telemetry Tab Visibility ---
        if (isNewRecord && _isTelemetryTabVisible)
        {
            // A definition was loaded. Drop the telemetry tab out of existence entirely.
            tabLegsContainer.TabPages.Remove(telemetryPage);
            // The flag tracks whether telemetryPage is in the tab collection, so the page is never
            // removed twice or inserted twice.
            _isTelemetryTabVisible = false;
        }
        else if (!isNewRecord && !_isTelemetryTabVisible)
        {
            // An instance is loaded or running. Restore and pin the tab back to index 0.
            tabLegsContainer.TabPages.Insert(0, telemetryPage);
            _isTelemetryTabVisible = true;
        }

        // --- 3. Toggle Button Enabled/Disabled States Automatically ---
        if (isNewRecord)
        {
            // Creation Mode
            btnClear.Enabled = true;
            btnDefaults.Enabled = false;
            // Create stays enabled for any non-hedge definition. For the hedge, it is enabled only
            // when no hedge row in the grid has an alive status.
            btnCreate.Enabled = (!isHedgeDefinition) || (!hasActiveHedgeInGrid); // Block creation if hedge already running
            btnLifecycleStart.Enabled = false;
            btnLifecyclePause.Enabled = false;
            btnLifecycleStop.Enabled = false;
            btnUpdate.Enabled = false;
            btnUnload.Enabled = false;
        }
        else if (isFinalState)
        {
            // Final State (all configurations locked, instance can be unloaded)
            btnClear.Enabled = true;
            btnDefaults.Enabled = false;
            btnCreate.Enabled = false;
            btnLifecycleStart.Enabled = false;
            btnLifecyclePause.Enabled = false;
            btnLifecycleStop.Enabled = false;
            btnUpdate.Enabled = false;
            btnUnload.Enabled = true;

        }
        else if (isReady)
        {
            // Started State (enable Pause/Stop/Update buttons)
            btnClear.Enabled = true;
            btnDefaults.Enabled = true;
            btnCreate.Enabled = false;
            btnLifecycleStart.Enabled = false;
            btnLifecyclePause.Enabled = true;
            // Stop is disabled for the hedge in both Started and Paused states. A hedge instance
            // leaves these states only through Pause or Start.
            btnLifecycleStop.Enabled = !isHedgeDefinition; // Hedge cannot be stopped mid-session
            btnUpdate.Enabled = true;                      // Live Parameter Adjustment Channel open
            btnUnload.Enabled = false;
        }
        else if (isPaused)
        {
            // Paused Alive State (enable Start/Stop/Update buttons)
            btnClear.Enabled = true;
            btnDefaults.Enabled = true;
            btnCreate.Enabled = false;
            btnLifecycleStart.Enabled = true;
            btnLifecyclePause.Enabled = false;
            btnLifecycleStop.Enabled = !isHedgeDefinition;
            btnUpdate.Enabled = true;
            btnUnload.Enabled = false;
        }
        else if (isRunning)
        {
            // Running State (all lifecycle actions locked)
            btnClear.Enabled = true;
            btnDefaults.Enabled = false;
            btnCreate.Enabled = false;
            btnLifecycleStart.Enabled = false;
            btnLifecyclePause.Enabled = false;
            btnLifecycleStop.Enabled = false;
            btnUpdate.Enabled = false;
            btnUnload.Enabled = false;
        }
    }

    /// <summary>
    /// Checks the active instances grid to see if a Hedge instance is currently running.
    /// </summary>
    private bool CheckActiveInstancesInGrid()
    {
        // Returns true as soon as any row has PluginName "Dollar Hedge" and a status whose name is
        // in IsAliveStatuses. An empty grid returns false.
        if (dgvActiveInstances.Rows.Count == 0) return false;

        // Since IsAliveStatuses contains StrategyInstanceStatus enums, extract string names for comparison
        var activeStatusStrings = IsAliveStatuses
            .Select(s => s.ToString().ToUpperInvariant())
            .ToList();

        foreach (DataGridViewRow row in dgvActiveInstances.Rows)
        {
            var pluginName = row.Cells["PluginName"].Value?.ToString();
            // Both sides are upper-cased, so the match is case-insensitive. A null status becomes
            // an empty string and never matches.
            var statusValue = row.Cells["Status"].Value?.ToString()?.ToUpperInvariant() ?? string.Empty;

            if (pluginName == "Dollar Hedge" && activeStatusStrings.Contains(statusValue))
            {
                return true;
            }
        }

        return false;
    }


    #region Enhanced Dynamic UI Builders

    // --- 1. BASIC LAYOUT STRUCTURES (CORE BUILDERS) ---

    /// <summary>
    /// Handles dynamic instance generation. Maps TableLayoutComponents programmatically.
    /// </summary>
    private void BuildDefaultStrategyUI(List<StrategyParameterOutputDto>? parameters, List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
    {
        // The panel is created once and reused on later calls. ColumnCount and the column styles
        // are reset below, so a panel last built with 4 columns goes back to 3.
        tlpAlgorithmParameters ??= new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            ColumnCount = 3,
            AutoScroll = true,                 // Adds a scrollbar vertically if contents overflow
            AutoSize = true,                   // Forces vertical resize geometry boundaries to auto-expand
            AutoSizeMode = AutoSizeMode.GrowAndShrink, // Lets the panel grow and shrink with its contents
            BackColor = Color.FloralWhite
        };

        tlpAlgorithmParameters.SuspendLayout();

        // Clearing the controls and the row and column styles before refilling stops parameters
        // from a previous definition from remaining in the reused panel.
        tlpAlgorithmParameters.Controls.Clear();
        tlpAlgorithmParameters.RowStyles.Clear();
        tlpAlgorithmParameters.ColumnCount = 3;
        tlpAlgorithmParameters.ColumnStyles.Clear();

        // Use ColumnStyle (which inherits from RowStyle) to configure column widths
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));

        int currentRowIndex = 0;

        // 1. Dynamic Parameters group arrangement
        if (parameters != null && parameters.Count > 0)
        {
            // Add Main Parameter Header
            AddSectionHeader(tlpAlgorithmParameters, "Algorithm Parameters", ref currentRowIndex);

            // currentRowIndex is passed by ref, so each helper advances it past the rows it fills.
            // Its final value becomes RowCount.
            RenderParametersInGrid(tlpAlgorithmParameters, parameters, ref currentRowIndex);
        }
        else
        {
            RenderNoParametersMessage(tlpAlgorithmParameters, ref currentRowIndex);
        }

        // RowCount is set from the rows actually used, and one AutoSize style is then added per
        // row. With no parameters it covers only the message rows.
        tlpAlgorithmParameters.RowCount = currentRowIndex;

        // Set all row styles to auto-size
        for (int i = 0; i < tlpAlgorithmParameters.RowCount; i++)
            tlpAlgorithmParameters.RowStyles.Add(new RowStyle(SizeType.AutoSize));

        // Encapsulate grid container panel directly inside a generic TabPage
        var pageAlgo = new TabPage("Algorithm Parameters")
        {
            BackColor = Color.FloralWhite
            , Padding = new Padding(6)
        };
        pageAlgo.Controls.Add(tlpAlgorithmParameters);
        // Each call adds a new TabPage holding the same panel. Adding the panel to a new page
        // moves it out of the page it was in before.
        tabLegsContainer.TabPages.Add(pageAlgo);

        tlpAlgorithmParameters.ResumeLayout();

        // 2. Dynamic Strategy Legs arrangements
        BuildDefaultStrategyLegsUI(legs, availableVenues);
    }

    /// <summary>
    /// Handles dynamic instance generation. Maps TableLayoutComponents programmatically.
    /// </summary>
    private void BuildDefaultStrategyLegsUI(List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
    {
        // Work on a local copy of the venues so the source data is left untouched.
        List<ComboDto> venues = [.. availableVenues];
        // 3. Dynamic Instance Legs layout block generation
        foreach (var legDef in legs.OrderBy(l => l.SequenceNumber))
        {
            // Get the underlying symbol CODE as a string if it exists.
            string? symbolCode = _cacheService.GetSymbolTicker(legDef.SymbolId);

            #region Define Leg Fields
            // The leg fields are created fresh on each iteration. Each leg gets its own controls
            // and tab.
            var txtRole = new TextBox
            {
                Text = legDef.StrategyRole.ToString(),
                BackColor = Color.White,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle,
                ReadOnly = true
            };

            var txtGroup = new TextBox
            {
                Text = legDef.StrategyGroup,
                BackColor = Color.White,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle,
                ReadOnly = true
            };

            // Max depth is limited to 1 to 5. A null definition falls back to 1.
            var nudMaxDepth = new NumericUpDown
            {
                Text = (legDef?.OrderBookMaxDepth ?? 1).ToString(),
                DecimalPlaces = 0,
                ThousandsSeparator = true,
                Increment = 1.0m,
                Maximum = 5,
                Minimum = 1,
                Font = monoFont,
                BackColor = Color.White,
                ForeColor = Color.Black,
                TextAlign = HorizontalAlignment.Right,
                BorderStyle = BorderStyle.FixedSingle,
                Dock = DockStyle.Fill,
                Margin = new Padding(0)
            };

            var txtExecCondition = new TextBox
            {
                Text = legDef.ExecutionCondition,
                BackColor = Color.White,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle
            };

            var chkActive = new CheckBox
            {
                Checked = legDef.IsActive,
                ForeColor = Color.Black,
                BackColor = Color.FloralWhite
            };

            // A leg with no metadata shows a single space. Otherwise the pairs are joined, e.g.
            // {a:1, b:2} becomes "a=1; b=2".
            var txtMetadata = new TextBox
            {
                Text = legDef.Metadata != null ? string.Join("; ", legDef.Metadata.Select(kv => $"{kv.Key}={kv.Value}")) : " ",
                BackColor = Color.White,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle
            };

            // Venue items are displayed by Name and selected by Value, so SelectedValue below is
            // compared against each item's Value.
            var cmbVenue = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                BackColor = Color.White, ForeColor = Color.Black,
                DisplayMember = "Name",
                ValueMember = "Value"
            };

            var cmbSymbol = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                BackColor = Color.White,
                ForeColor = Color.Black
            };

            // A BindingContext of its own fills the items now, before the combo has a parent, so
            // the role's default side below can be selected.
            var cmbSide = new ComboBox
            {
                BindingContext = new BindingContext(),
                DataSource = new[] { "BUY", "SELL" },
                DropDownStyle = ComboBoxStyle.DropDownList,
                BackColor = Color.White, ForeColor = Color.Black
            };
             
            // Set default combobox values for buy/sell
            if (legDef.StrategyRole.ToString().Equals("Lead", StringComparison.OrdinalIgnoreCase))
            {
                // The default side comes from the role name: Lead is BUY, Hedge is SELL. Other
                // roles keep the first item, BUY.
                cmbSide.SelectedItem = "BUY";
            }
            else if (legDef.StrategyRole.ToString().Equals("Hedge", StringComparison.OrdinalIgnoreCase))
            {
                cmbSide.SelectedItem = "SELL";
            }

            // Allows dynamic symbol selection to change based off the selection on the Venue combo box
            cmbVenue.SelectedIndexChanged += (s, e) => {
                // The handler passes null for the symbol and pool, so choosing a venue by hand
                // reloads the symbols without preselecting one.
                RefreshLegSymbols(cmbVenue, cmbSymbol, null, null);
            };

            var clbStreams = new CheckedListBox
            {
                BackColor = Color.White,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle,
                Height = 65,
                CheckOnClick = true
            };

            // None is left out of the list. Each remaining flag starts checked when the leg's
            // MarketDataStream includes it.
            foreach (MarketDataStream stream in Enum.GetValues(typeof(MarketDataStream)))
            {
                if (stream != MarketDataStream.None)
                {
                    clbStreams.Items.Add(stream, legDef.MarketDataStream.HasFlag(stream));
                }
            }
            #endregion

            //Build leg layout

            var tlpLegsLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 3,
                AutoScroll = true,
                BackColor = Color.FloralWhite
            };

            tlpLegsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
            tlpLegsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
            tlpLegsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));

            // The keys are the same label strings used in AddLegFieldRow. Code that reads a leg
            // back looks its controls up by these names.
            var leg = new Dictionary<string, Control>
            {
                { "Execution Role", txtRole },
                { "Strategy Group", txtGroup },
                { "Active State", chkActive },
                { "Venue Pools", cmbVenue },
                { "Instrument Key", cmbSymbol },
                { "Order Side", cmbSide },
                { "Market Data Stream", clbStreams },
                { "Order Book Max Depth", nudMaxDepth },
                { "Execution Condition", txtExecCondition },
                { "Leg Metadata", txtMetadata }
            };

            //Row 1
            AddLegFieldRow(tlpLegsLayout, "Execution Role", txtRole, leg, row: 0, column: 0);
            // The layout is a 3-column grid. Rows 0 to 2 are full, and row 3 holds only the
            // metadata field.
            AddLegFieldRow(tlpLegsLayout, "Instrument Key", cmbSymbol, leg, row: 0, column: 1);
            AddLegFieldRow(tlpLegsLayout, "Order Side", cmbSide, leg, row: 0, column: 2);

            //Row 2
            AddLegFieldRow(tlpLegsLayout, "Strategy Group", txtGroup, leg, row: 1, column: 0);
            AddLegFieldRow(tlpLegsLayout, "Market Data Stream", clbStreams, leg, row: 1, column: 1);
            AddLegFieldRow(tlpLegsLayout, "Order Book Max Depth", nudMaxDepth, leg, row: 1, column: 2);

            //Row 3
            AddLegFieldRow(tlpLegsLayout, "Execution Condition", txtExecCondition, leg, row: 2, column: 0);
            AddLegFieldRow(tlpLegsLayout, "Active State", chkActive, leg, row: 2, column: 1);
            AddLegFieldRow(tlpLegsLayout, "Venue Pools", cmbVenue, leg, row: 2, column: 2);

            AddLegFieldRow(tlpLegsLayout, "Leg Metadata", txtMetadata, leg, row: 3, column: 0);

            // Keyed by leg name. If two legs share a name, the later leg overwrites the earlier
            // one in the map.
            _legControlMap[legDef.Name] = leg;

            // Legs are added in SequenceNumber order, so the tab order follows the sequence, not
            // the order in the list.
            var pageLeg = new TabPage($"Leg {legDef.SequenceNumber}: {legDef.Name}")
            {
                BackColor = Color.FloralWhite
                , Padding = new Padding(6)
            };
            pageLeg.Controls.Add(tlpLegsLayout);
            tabLegsContainer.TabPages.Add(pageLeg);

            // Bind the venues and preselect the leg's first venue pool
            cmbVenue.DataSource = venues.ToList();
            // Only the first venue pool is preselected. Guid.Empty means "no pool", and in that
            // case the combo keeps its default first item.
            var venuePoolId = legDef.VenuePoolIds != null && legDef.VenuePoolIds.Count > 0 ? legDef.VenuePoolIds.First() : Guid.Empty; 
            if(venuePoolId != Guid.Empty)
            {
                cmbVenue.SelectedValue = venuePoolId;
            }

            // This call refreshes the symbols with the cached ticker and pool, so the leg's symbol
            // can be preselected. Binding the venues above may already have fired the venue
            // handler with nulls.
            RefreshLegSymbols(cmbVenue, cmbSymbol, symbolCode, venuePoolId);
        }
    }


    /// <summary>
    /// Populates the Hedge algorithm parameters using a structured 4-column layout grid.
    /// </summary>
    private void BuildHedgeUI(List<StrategyParameterOutputDto>? parameters, List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
    {
        // Same reuse rule as the default builder, but with 4 equal 25% columns. A panel that was
        // first created by the default builder is switched over here.
        tlpAlgorithmParameters ??= new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            ColumnCount = 4,
            AutoScroll = true,                 // Adds a scrollbar vertically if contents overflow
            AutoSize = true,                   // Forces vertical resize geometry boundaries to auto-expand
            AutoSizeMode = AutoSizeMode.GrowAndShrink, // Lets the panel grow and shrink with its contents
            BackColor = Color.FloralWhite
        };

        tlpAlgorithmParameters.SuspendLayout();

        tlpAlgorithmParameters.Controls.Clear();
        tlpAlgorithmParameters.RowStyles.Clear();
        tlpAlgorithmParameters.ColumnCount = 4;
        tlpAlgorithmParameters.ColumnStyles.Clear();

        // Configure 4-column percent widths using ColumnStyle (which inherits from RowStyle)
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));

        int currentRowIndex = 0;

        // 1. Dynamic Parameters group arrangement
        if (parameters != null && parameters.Count > 0)
        {
            // Add Main Parameter Header
            AddSectionHeader(tlpAlgorithmParameters, "Order Sizing && Notionals", ref currentRowIndex);

            // Row A: Round Lot, Forward Points, Hedge Execution Mode, blank
            RenderParamByName(tlpAlgorithmParameters, parameters, "RoundLot", 0, ref currentRowIndex);
            RenderParamByName(tlpAlgorithmParameters, parameters, "ForwardPoints", 1, ref currentRowIndex);
            RenderParamByName(tlpAlgorithmParameters, parameters, "HedgeExecutionMode", 2, ref currentRowIndex);
            // Row A fills only three cells. The row index is advanced by hand, so each
            // RenderParamByName call must place its cell at the current row without moving to the
            // next one.
            currentRowIndex++;

            // Row B: Min Qty, Max Qty, Contract Notional USD, Min Accumulation USD
            RenderParamByName(tlpAlgorithmParameters, parameters, "MinOrderQuantity", 0, ref currentRowIndex);
            RenderParamByName(tlpAlgorithmParameters, parameters, "MaxOrderQuantity", 1, ref currentRowIndex);
            RenderParamByName(tlpAlgorithmParameters, parameters, "ContractNotionalUsd", 2, ref currentRowIndex);
            RenderParamByName(tlpAlgorithmParameters, parameters, "MinAccumulationUsd", 3, ref currentRowIndex);
            // Without this increment, the Risk Protections header would be placed on top of row B.
            currentRowIndex++; // Skip down past row inputs

            // Section 2: Risk Protections Subheader
            AddSectionHeader(tlpAlgorithmParameters, "Risk Protections", ref currentRowIndex);

            // Row C: Max Loss Amount, Max Loss Pct, Order Transit Timeout, Maximum Slippage Percentage
            RenderParamByName(tlpAlgorithmParameters, parameters, "MaxLossAmount", 0, ref currentRowIndex);
            RenderParamByName(tlpAlgorithmParameters, parameters, "MaxLossPct", 1, ref currentRowIndex);
            RenderParamByName(tlpAlgorithmParameters, parameters, "OrderTransitTimeoutMs", 2, ref currentRowIndex);
            RenderParamByName(tlpAlgorithmParameters, parameters, "MaximumSlippagePercentage", 3, ref currentRowIndex);
            currentRowIndex++;
        }
        else
        {
            RenderNoParametersMessage(tlpAlgorithmParameters, ref currentRowIndex);
        }

        // The same RowCount and AutoSize rule applies here. The two section headers and the three
        // parameter rows are all counted in currentRowIndex.
        tlpAlgorithmParameters.RowCount = currentRowIndex;

        // Set all row styles to auto-size
        for (int i = 0; i < tlpAlgorithmParameters.RowCount; i++)
            tlpAlgorithmParameters.RowStyles.Add(new RowStyle(SizeType.AutoSize));

        // Encapsulate grid container panel directly inside a generic TabPage
        var pageAlgo = new TabPage("Hedge Parameters")
        {
            BackColor = Color.FloralWhite
            ,
            Padding = new Padding(6)
        };
        pageAlgo.Controls.Add(tlpAlgorithmParameters);
        tabLegsContainer.TabPages.Add(pageAlgo);

        tlpAlgorithmParameters.ResumeLayout();

        // 2. Dynamic Strategy Legs arrangements
        BuildHedgeLegsUI(legs, availableVenues);
    }

    #endregion
}
