/*
 * Builds the leg tabs of the strategy workspace for hedge and arbitrage strategies, with one tab
 * page per leg, taken in SequenceNumber order. Each leg gets a grid of labelled controls and a
 * name-keyed control dictionary, which is stored in `_legControlMap` so other code can read the
 * leg back by its leg name. The arbitrage path first rebuilds the shared `tlpAlgorithmParameters`
 * panel in its own tab, then adds the leg tabs after it. Each leg's symbol combo is filled last,
 * through `RefreshLegSymbols` or `RefreshMultipleVenueSymbols`, using the ticker cached for the
 * leg's stored `SymbolId`.
 */
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Excel.Client.Services;
using System.Text.Json;

namespace Ralmezo.OTS.Excel.Client.Forms;

public sealed partial class StrategyWorkspaceForm : OtsBaseForm
{
    /// <summary>
    /// Adds one tab per hedge leg to `tabLegsContainer`, with a single-venue combo whose selection
    /// drives the symbol list. Tabs are appended, so the order of `tabLegsContainer` pages follows
    /// the call order and then SequenceNumber.
    /// </summary>
    private void BuildHedgeLegsUI(List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
    {
        // A private copy of the venue list, so each leg's combo below can be bound to its own
        // `ToList()` copy instead of the caller's list.
        List<ComboDto> allAvailableVenues = [.. availableVenues];
        foreach (StrategyDefinitionLegDto leg in legs.OrderBy(l => l.SequenceNumber))
        {
            // Ticker of the leg's stored symbol, taken from the cache; it may be null, and it is
            // handed to the final symbol refresh so the current instrument can be preselected.
            string? inheritedParentTicker = _cacheService.GetSymbolTicker(leg.SymbolId);
            // Hidden list that only carries the stream choice inside the control map.
            CheckedListBox streamCbl = new() { Visible = false };
            MarketDataStream[] values = Enum.GetValues<MarketDataStream>();
            // Only `Trade` is added, checked when the leg's stored flags include it; the loop
            // stops as soon as `Trade` is reached, so no other stream is listed.
            foreach (MarketDataStream stream in values)
            {
                if (stream == MarketDataStream.Trade)
                {
                    streamCbl.Items.Add(stream, leg.MarketDataStream.HasFlag(stream));
                    break;
                }
            }

            TextBox txtRole = new()
            {
                Text = leg.StrategyRole.ToString(),
                BackColor = Color.LightGray,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle,
                ReadOnly = true
            };

            TextBox txtGroup = new()
            {
                Text = leg.StrategyGroup,
                BackColor = Color.LightGray,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle,
                ReadOnly = true
            };

            CheckBox chkActive = new()
            {
                Checked = leg.IsActive,
                ForeColor = Color.Black,
                BackColor = Color.FloralWhite,
                Text = "Leg Active Trigger"
            };

            ComboBox cmbVenue = new()
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                BackColor = Color.White,
                ForeColor = Color.Black,
                DisplayMember = "Name",
                ValueMember = "Value"
            };

            ComboBox cmbSymbol = new()
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                BackColor = Color.White,
                ForeColor = Color.Black,
            };

            // Subscribed before the `DataSource` and `SelectedValue` assignments at the end of the
            // loop, so those assignments can already fire this refresh without the inherited
            // ticker; the explicit call at the end of the loop runs last.
            cmbVenue.SelectedIndexChanged += (s, e) =>
            {
                RefreshLegSymbols(cmbVenue, cmbSymbol);
            };

            TableLayoutPanel grid = new()
            {
                Dock = DockStyle.Fill,
                ColumnCount = 3,
                AutoScroll = true,
                BackColor = Color.FloralWhite
            };

            // Three equal columns; `AppendRowLayoutControl` receives column indexes 0 to 2 for the
            // side-by-side fields.
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));

            // Keys are the lookup names for this leg's controls in `_legControlMap`.
            Dictionary<string, Control> controls = new()
            {
                { "Execution Role", txtRole },
                { "Strategy Group", txtGroup },
                { "Active State", chkActive },
                { "Venue Pools", cmbVenue },
                { "Instrument Key", cmbSymbol },
                { "Market Data Stream", streamCbl },
                { "Order Book Max Depth", new TextBox { Text = leg.OrderBookMaxDepth?.ToString() ?? "1" } },
                { "Execution Condition", new TextBox { Text = leg.ExecutionCondition } },
                {
                    "Leg Metadata",
                    new TextBox
                    {
                        Text = leg.Metadata != null
                        ? string.Join("; ", leg.Metadata.Select(kv => $"{kv.Key}={kv.Value}"))
                        : " "
                    }
                }
            };

            // Row cursor for the grid; `AddSectionHeader` moves it through its ref argument, and
            // the fields of one section share a row until the explicit increment.
            int currentRow = 0;

            // In WinForms label text, "&&" renders as one literal ampersand instead of marking a
            // mnemonic key.
            AddSectionHeader(grid, "Leg Identity && State", ref currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Execution Role:" }, txtRole, 0, currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Strategy Group:" }, txtGroup, 1, currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Activation:" }, chkActive, 2, currentRow);
            currentRow++;

            AddSectionHeader(grid, "Order Routing && Execution", ref currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Venue:" }, cmbVenue, 0, currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Symbol:" }, cmbSymbol, 1, currentRow);
            currentRow++;

            // `RowCount` comes from the final cursor, and each row gets an AutoSize style so
            // headers and fields size to their content.
            grid.RowCount = currentRow;
            for (int i = 0; i < grid.RowCount; i++)
            {
                grid.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }

            // Keyed by leg name: a second leg with the same name replaces the first one's map
            // entry, although both tabs stay on screen.
            _legControlMap[leg.Name] = controls;

            TabPage page = new()
            {
                Text = $"Leg {leg.SequenceNumber}: {leg.Name}",
                BackColor = Color.FloralWhite,
                Padding = new Padding(6)
            };
            page.Controls.Add(grid);
            tabLegsContainer.TabPages.Add(page);

            // Bound only after the grid sits in a tab of the form, so the combo has a binding
            // context. Each combo gets a fresh list copy, so legs do not share one list position
            // and their selections stay independent.
            cmbVenue.DataSource = allAvailableVenues.ToList();
            // Only the first stored venue is used. For [A, B] the combo selects A; a null or empty
            // list gives `Guid.Empty`, and the combo keeps its default selection.
            Guid singleVenueId = leg.VenuePoolIds is not null && leg.VenuePoolIds.Count > 0
                ? leg.VenuePoolIds.First() : Guid.Empty;

            if (singleVenueId != Guid.Empty)
            {
                cmbVenue.SelectedValue = singleVenueId;
            }

            // Final symbol load with the inherited ticker and the chosen venue id.
            RefreshLegSymbols(cmbVenue, cmbSymbol, inheritedParentTicker, singleVenueId);
        }
    }

    /// <summary>
    /// Builds the "Arbitrage Parameters" tab from named parameters, then the arbitrage leg tabs
    /// after it. Calling it again reuses and rebuilds the same parameter panel.
    /// </summary>
    private void BuildRalmezoArbitrageUI(List<StrategyParameterOutputDto>? parameters, List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
    {
        // Created only on the first call; later calls clear and refill the same panel.
        tlpAlgorithmParameters ??= new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            ColumnCount = 5,
            AutoScroll = true,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            BackColor = Color.FloralWhite
        };

        // Layout is suspended while the panel is emptied and refilled, and resumed after the panel
        // is placed in its tab.
        tlpAlgorithmParameters.SuspendLayout();
        // Controls, row styles and column styles are all cleared so a rebuild does not stack onto
        // the rows and columns of an earlier build.
        tlpAlgorithmParameters.Controls.Clear();
        tlpAlgorithmParameters.RowStyles.Clear();
        tlpAlgorithmParameters.ColumnCount = 5;
        tlpAlgorithmParameters.ColumnStyles.Clear();

        // Five 20% columns; the widest group below uses column indexes 0 to 4.
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
        tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));

        int globalRow = 0;

        // A null or empty parameter list shows only the "no parameters" message, and the panel
        // still gets its tab.
        if (parameters is not null && parameters.Count > 0)
        {
            AddSectionHeader(tlpAlgorithmParameters, "Arbitrage Model && Pricing", ref globalRow);

            // Each parameter is looked up by name and placed at the given column, so the four
            // pricing values sit side by side in one row.
            RenderParamByName(tlpAlgorithmParameters, parameters, "TargetRatio", 0, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "MinimumProfitBrl", 1, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "ForwardPoints", 2, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "PriceUpdateThresholdBrl", 3, ref globalRow);

            // Moves past the pricing row so the next header starts on a new row.
            globalRow++;

            AddSectionHeader(tlpAlgorithmParameters, "Leg Execution Targets", ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "LeadLegTotalTargetSize", 0, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "LeadLegSliceSize", 1, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "LeadOrderTransitTimeoutMs", 2, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "LeadLegCurrencyBase", 3, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "MaxLeadBookLevel", 4, ref globalRow);

            globalRow++;

            // Follow-leg targets take the row under the lead-leg targets, in the same section
            // without a header of their own.
            RenderParamByName(tlpAlgorithmParameters, parameters, "FollowLegOrderSize", 0, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "FollowLegMinExchangeLotSize", 1, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "FollowOrderTransitTimeoutMs", 2, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "FollowLegCurrencyBase", 3, ref globalRow);
            globalRow++;

            AddSectionHeader(tlpAlgorithmParameters, "Risk Protections && Hedge Metrics", ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "MaximumSlippagePercentage", 0, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "MaximumMismatchBrl", 1, ref globalRow);
            RenderParamByName(tlpAlgorithmParameters, parameters, "HedgeCoverage", 2, ref globalRow);
            globalRow++;
        }
        else
        {
            RenderNoParametersMessage(tlpAlgorithmParameters, ref globalRow);
        }

        // Row count and AutoSize styles match the final row cursor, the same as in the per-leg
        // grids.
        tlpAlgorithmParameters.RowCount = globalRow;
        for (int i = 0; i < tlpAlgorithmParameters.RowCount; i++)
        {
            tlpAlgorithmParameters.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        }

        TabPage paramPage = new()
        {
            Text = "Arbitrage Parameters",
            BackColor = Color.FloralWhite,
            Padding = new Padding(6)
        };
        paramPage.Controls.Add(tlpAlgorithmParameters);
        // Added before the leg tabs, so it comes ahead of them in `tabLegsContainer`.
        tabLegsContainer.TabPages.Add(paramPage);
        tlpAlgorithmParameters.ResumeLayout();

        BuildRalmezoArbitrageLegsUI(legs, availableVenues);
    }

    /// <summary>
    /// Adds one tab per arbitrage leg. A "Follow" leg picks several venues from a checked list; any
    /// other role picks one venue from a combo. The role also sets a read-only order side.
    /// </summary>
    private void BuildRalmezoArbitrageLegsUI(List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
    {
        List<ComboDto> allAvailableVenues = [.. availableVenues];
        foreach (StrategyDefinitionLegDto leg in legs.OrderBy(l => l.SequenceNumber))
        {
            // May be null; it is passed to whichever symbol refresh this leg uses.
            string? inheritedParentTicker = _cacheService.GetSymbolTicker(leg.SymbolId);
            CheckedListBox streamCbl = new() { Visible = false };
            foreach (MarketDataStream stream in Enum.GetValues<MarketDataStream>())
            {
                if (stream == MarketDataStream.None)
                    continue;

                // Every stream except None is listed, and only OrderBook and Trade start checked. The
                // leg's stored MarketDataStream is not consulted.
                bool isDefaultSelected = stream == MarketDataStream.OrderBook || stream == MarketDataStream.Trade;
                streamCbl.Items.Add(stream, isDefaultSelected);
            }

            TextBox txtRole = new()
            {
                Text = leg.StrategyRole.ToString(),
                BackColor = Color.LightGray,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle,
                ReadOnly = true
            };

            TextBox txtGroup = new()
            {
                Text = leg.StrategyGroup,
                BackColor = Color.LightGray,
                ForeColor = Color.Black,
                BorderStyle = BorderStyle.FixedSingle,
                ReadOnly = true
            };

            CheckBox chkActive = new()
            {
                Checked = leg.IsActive,
                ForeColor = Color.Black,
                BackColor = Color.FloralWhite,
                Text = "Leg Active Trigger"
            };

            ComboBox cmbSymbol = new()
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                BackColor = Color.White,
                ForeColor = Color.Black,
            };

            // Shown but disabled, because the side comes from the role and the user cannot change
            // it.
            ComboBox cmbOrderSide = new()
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                BackColor = Color.LightGray,
                ForeColor = Color.Black,
                Enabled = false
            };

            cmbOrderSide.Items.Add("BUY");
            cmbOrderSide.Items.Add("SELL");
            // Role names are compared case-insensitively: "Lead" gets SELL, and every other role,
            // "Follow" included, gets BUY.
            string legRole = leg.StrategyRole.ToString();
            if (legRole.Equals("Lead", StringComparison.OrdinalIgnoreCase))
                cmbOrderSide.SelectedItem = "SELL";
            else
                cmbOrderSide.SelectedItem = "BUY";

            Control venueControl;
            CheckedListBox? venueCheckedList = null;

            // Follow legs get multi-venue selection, checked from every stored venue pool id and
            // not only the first.
            if (legRole.Equals("Follow", StringComparison.OrdinalIgnoreCase))
            {
                venueCheckedList = new CheckedListBox
                {
                    CheckOnClick = true,
                    BackColor = Color.White,
                    ForeColor = Color.Black,
                    BorderStyle = BorderStyle.FixedSingle,
                    Height = 45
                };

                foreach (ComboDto item in allAvailableVenues)
                {
                    // Each `ComboDto.Value` must print as a GUID string, or `Guid.Parse` throws
                    // `FormatException`. A null `VenuePoolIds` leaves every venue unchecked.
                    bool isChecked = leg.VenuePoolIds is not null && leg.VenuePoolIds.Contains(Guid.Parse(item.Value.ToString()));
                    venueCheckedList.Items.Add(item, isChecked);
                }

                venueCheckedList.DisplayMember = "Name";
                venueControl = venueCheckedList;

                // Locals captured by the ItemCheck handler for this leg.
                ComboBox currentCmbSymbol = cmbSymbol;
                CheckedListBox currentListBox = venueCheckedList;
                string? currentTicker = inheritedParentTicker;

                // ItemCheck is raised before the item's checked state changes, so `BeginInvoke`
                // defers the symbol refresh until the new state is in the list.
                venueCheckedList.ItemCheck += (s, e) =>
                {
                    BeginInvoke(new Action(() =>
                    {
                        RefreshMultipleVenueSymbols(currentListBox, currentCmbSymbol, currentTicker);
                    }));
                };
            }
            else
            {
                // Given its own `BindingContext` because the combo is not yet inside the form when
                // its `DataSource` and `SelectedValue` are set just below; without one the list
                // binding would not take effect at that point.
                ComboBox cmbSingleVenue = new()
                {
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    BackColor = Color.White,
                    ForeColor = Color.Black,
                    DisplayMember = "Name",
                    ValueMember = "Value",
                    BindingContext = new BindingContext()
                };

                cmbSingleVenue.DataSource = allAvailableVenues.ToList();
                // Selects the first stored venue pool id; any further ids are not used by a
                // single-venue leg.
                if (leg.VenuePoolIds is not null && leg.VenuePoolIds.Count > 0)
                {
                    cmbSingleVenue.SelectedValue = leg.VenuePoolIds.First();
                }

                // Subscribed after the initial selection, so that selection does not run this
                // refresh; the call at the end of the loop handles the first load with the ticker.
                cmbSingleVenue.SelectedIndexChanged += (s, e) =>
                {
                    RefreshLegSymbols(cmbSingleVenue, cmbSymbol);
                };
                venueControl = cmbSingleVenue;
            }

            // Four equal 25% columns; the routing section places venue, symbol and order side at
            // indexes 0 to 2.
            TableLayoutPanel grid = new()
            {
                Dock = DockStyle.Fill,
                ColumnCount = 4,
                AutoScroll = true,
                BackColor = Color.FloralWhite
            };

            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));

            // Same keys as the hedge legs plus "Order Side"; "Venue Pools" holds either the
            // checked list or the combo, depending on the role.
            Dictionary<string, Control> controls = new()
            {
                { "Execution Role", txtRole },
                { "Strategy Group", txtGroup },
                { "Active State", chkActive },
                { "Venue Pools", venueControl },
                { "Instrument Key", cmbSymbol },
                { "Order Side", cmbOrderSide },
                { "Market Data Stream", streamCbl },
                { "Order Book Max Depth", new TextBox { Text = leg.OrderBookMaxDepth?.ToString() ?? "5" } },
                { "Execution Condition", new TextBox { Text = leg.ExecutionCondition } },
                {
                    "Leg Metadata",
                    new TextBox
                    {
                        Text = leg.Metadata != null
                        ? string.Join("; ", leg.Metadata.Select(kv => $"{kv.Key}={kv.Value}"))
                        : " "
                    }
                }
            };

            int currentRow = 0;

            AddSectionHeader(grid, "Leg Identity && State", ref currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Execution Role:" }, txtRole, 0, currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Strategy Group:" }, txtGroup, 1, currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Activation:" }, chkActive, 2, currentRow);
            currentRow++;

            AddSectionHeader(grid, "Order Routing && Execution", ref currentRow);
            // The label text shows whether the venue control allows one selection or several.
            AppendRowLayoutControl(grid, new Label { Text = legRole.Equals("Follow", StringComparison.OrdinalIgnoreCase) ? "Venues (Multiple):" : "Venue:" }, venueControl, 0, currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Symbol:" }, cmbSymbol, 1, currentRow);
            AppendRowLayoutControl(grid, new Label { Text = "Order Side:" }, cmbOrderSide, 2, currentRow);
            currentRow++;

            grid.RowCount = currentRow;
            for (int i = 0; i < grid.RowCount; i++)
            {
                grid.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }

            _legControlMap[leg.Name] = controls;

            TabPage page = new()
            {
                Text = $"Leg {leg.SequenceNumber}: {leg.Name}",
                BackColor = Color.FloralWhite,
                Padding = new Padding(6)
            };
            page.Controls.Add(grid);
            tabLegsContainer.TabPages.Add(page);

            // First symbol load with the inherited ticker: from all checked venues for a Follow
            // leg, otherwise from the single-venue combo.
            if (venueCheckedList is not null)
            {
                RefreshMultipleVenueSymbols(venueCheckedList, cmbSymbol, inheritedParentTicker);
            }
            else if (venueControl is ComboBox cb)
            {
                // A null `VenuePoolIds` becomes `Guid.Empty` through `??`, and an empty list also
                // gives `Guid.Empty`, as the default from `FirstOrDefault`.
                RefreshLegSymbols(cb, cmbSymbol, inheritedParentTicker, leg.VenuePoolIds?.FirstOrDefault() ?? Guid.Empty);
            }
        }
    }
}
