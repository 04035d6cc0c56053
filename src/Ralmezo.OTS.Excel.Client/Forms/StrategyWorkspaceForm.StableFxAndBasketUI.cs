/*
 * Builds the strategy workspace tabs for two strategy layouts: a StableFX arbitrage layout with
 * fixed, named parameter sections, and a basket layout that renders every parameter in a generic
 * grid. Each builder reuses or creates the shared tlpAlgorithmParameters panel, clears it, sets
 * its column grid, wraps it in a new tab on tabLegsContainer, and then builds one tab per leg. For
 * StableFX, the Lead leg's order side and instrument type selectors drive disabled copies on the
 * later legs through SelectedIndexChanged handlers. Each leg's venue and instrument type choices
 * re-filter its symbol list, and each leg's controls are stored in _legControlMap under the leg
 * name.
 */
using Ralmezo.OTS.Application.Contracts.Strategy;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Windows.Forms;
#pragma warning disable CA1416

namespace Ralmezo.OTS.Excel.Client.Forms
{
    public sealed partial class StrategyWorkspaceForm : OtsBaseForm
    {
        #region DYNAMIC STABLEFX UI RENDERING ENGINE

        /// <summary>
        /// Lays out the StableFX parameters in three sections, looking each one up by name. Each
        /// call passes the parameter name and a position number within its section. It then appends
        /// the parameters tab and hands off to the legs builder.
        /// </summary>
        private void BuildStableFxArbitrageUI(List<StrategyParameterOutputDto> parameters, List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
        {
            // The panel field is reused when it already exists, so the settings in this
            // initializer apply only on the first build. That is why the column count and styles
            // are set again below.
            if (tlpAlgorithmParameters == null)
            {
                tlpAlgorithmParameters = new TableLayoutPanel
                {
                    Dock = DockStyle.Fill,
                    ColumnCount = 4,
                    AutoScroll = true,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    BackColor = Color.FloralWhite
                };
            }

            // Layout stays suspended until ResumeLayout, which runs after the panel is placed in
            // its tab, so the table is not re-laid out for each added control. Clearing the
            // controls and row styles drops whatever an earlier build left behind.
            tlpAlgorithmParameters.SuspendLayout();
            tlpAlgorithmParameters.Controls.Clear();
            tlpAlgorithmParameters.RowStyles.Clear();
            tlpAlgorithmParameters.ColumnCount = 4;
            // Column styles are cleared before four equal 25% columns are added, so repeated
            // builds do not stack extra styles.
            tlpAlgorithmParameters.ColumnStyles.Clear();
            tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));

            // The helpers receive currentRow by ref so they can advance it. The explicit
            // increments between sections leave a gap row before the next header.
            int currentRow = 0;
            if (parameters != null && parameters.Count > 0)
            {
                AddSectionHeader(tlpAlgorithmParameters, "Stable FX Model && Pricing", ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "MinimumProfitBrl", 0, ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "ForwardPoints", 1, ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "PriceUpdateThresholdBrl", 2, ref currentRow);

                currentRow++;
                AddSectionHeader(tlpAlgorithmParameters, "Leg Execution && Lot Targets", ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "LeadLegTotalTargetSize", 0, ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "LeadLegSliceSize", 1, ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "FollowLegMinExchangeLotSize", 2, ref currentRow);

                currentRow++;
                AddSectionHeader(tlpAlgorithmParameters, "Risk Protections && Circuit Breakers", ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "MaximumSlippagePercentage", 0, ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "MaximumMismatchBrl", 1, ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "LeadOrderTransitTimeoutMs", 2, ref currentRow);
                RenderParamByName(tlpAlgorithmParameters, parameters, "FollowOrderTransitTimeoutMs", 3, ref currentRow);
                currentRow++;
            }
            else
            {
                // A null or empty parameter list shows a message in place of all three sections.
                RenderNoParametersMessage(tlpAlgorithmParameters, ref currentRow);
            }

            // RowCount comes from the final row counter, and each row gets an AutoSize style so it
            // fits its tallest control. For example, a counter of 14 produces 14 AutoSize rows,
            // gap rows included.
            tlpAlgorithmParameters.RowCount = currentRow;
            for (int i = 0; i < tlpAlgorithmParameters.RowCount; i++) tlpAlgorithmParameters.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            // A new tab is created on every call and appended after any tabs already in
            // tabLegsContainer.
            TabPage paramTabPage = new TabPage
            {
                Text = "StableFX Parameters",
                BackColor = Color.FloralWhite,
                Padding = new Padding(6)
            };
            paramTabPage.Controls.Add(tlpAlgorithmParameters);
            tabLegsContainer.TabPages.Add(paramTabPage);
            tlpAlgorithmParameters.ResumeLayout();

            // The legs UI is built after the parameters tab, so the parameters tab always comes
            // first. Like the block above, it accepts a null parameter list.
            BuildStableFxArbitrageLegsUI(parameters, legs, availableVenues);
        }

        /// <summary>
        /// Builds one tab per leg in SequenceNumber order. Unlike parameters, the legs and
        /// availableVenues lists are dereferenced without a null check.
        /// </summary>
        private void BuildStableFxArbitrageLegsUI(List<StrategyParameterOutputDto>? parameters, List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
        {
            // A missing OrderSide or SymbolType parameter, or no parameter list, falls back to a
            // DTO of that enum type, so the lead selectors are still built. The cast to ComboBox
            // assumes CreateControlForType returns a ComboBox for these parameters.
            var orderSideParam = parameters?.FirstOrDefault(p => p.ParameterName.Equals("OrderSide", StringComparison.OrdinalIgnoreCase)) ?? new StrategyParameterOutputDto { ParameterType = "OrderSide" };
            var symbolTypeParam = parameters?.FirstOrDefault(p => p.ParameterName.Equals("SymbolType", StringComparison.OrdinalIgnoreCase)) ?? new StrategyParameterOutputDto { ParameterType = "SymbolType" };

            // Each venue combo below takes its own copy of this list and its own BindingContext.
            // Combos that shared one list and context would share a current position, so picking a
            // venue on one leg would move the others.
            var validVenues = availableVenues.ToList();

            // State containers for cross-leg notification pipeline
            ComboBox leadOrderSideComboBox = null;
            // These hold the Lead leg's selectors once it is built. A non-lead leg sequenced
            // before the Lead still sees null here and gets empty, disabled selectors with no
            // synchronization.
            ComboBox leadSymbolTypeComboBox = null;

            foreach (var leg in legs.OrderBy(l => l.SequenceNumber))
            {
                // ==========================================
                // 1. PRESENTATION VOLATILE COMPONENTS
                // ==========================================
                var txtRole = new TextBox { Text = leg.StrategyRole.ToString(), BackColor = Color.LightGray, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, ReadOnly = true };
                // Role and group are display-only. The checkbox starts from leg.IsActive.
                var txtGroup = new TextBox { Text = leg.StrategyGroup, BackColor = Color.LightGray, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, ReadOnly = true }; var chkActive = new CheckBox { Checked = leg.IsActive, ForeColor = Color.Black, BackColor = Color.FloralWhite, Text = "Leg Active Trigger" };

                // The venue list shows Name and uses Value as its selected value. The follower
                // side and type combos use Id instead.
                var cmbSingleVenue = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, BackColor = Color.White, ForeColor = Color.Black, DisplayMember = "Name", ValueMember = "Value", BindingContext = new BindingContext(), DataSource = validVenues.ToList() };

                var cmbSymbol = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, BackColor = Color.White, ForeColor = Color.Black };

                // Separate ComboBoxes for Lead and Hedge legs
                ComboBox cmbOrderSide;
                ComboBox cmbSymbolType;
                // The role is compared by its string form, ignoring case, so only a role named
                // Lead gets the editable selectors.
                if (leg.StrategyRole.ToString().Equals("Lead", StringComparison.OrdinalIgnoreCase))
                {
                    cmbOrderSide = (ComboBox)CreateControlForType(orderSideParam);
                    cmbSymbolType = (ComboBox)CreateControlForType(symbolTypeParam);
                    // Fresh binding contexts give each lead combo its own currency. When nothing
                    // is selected, the first item is chosen.
                    cmbOrderSide.BindingContext = new BindingContext();
                    cmbSymbolType.BindingContext = new BindingContext();
                    if (cmbOrderSide.Items.Count > 0 && cmbOrderSide.SelectedIndex == -1) cmbOrderSide.SelectedIndex = 0;
                    if (cmbSymbolType.Items.Count > 0 && cmbSymbolType.SelectedIndex == -1) cmbSymbolType.SelectedIndex = 0;
                    // If more than one leg has the Lead role, later legs follow the most recent
                    // one.
                    leadOrderSideComboBox = cmbOrderSide;
                    leadSymbolTypeComboBox = cmbSymbolType;
                }
                else
                {
                    // Follower selectors are grey and disabled, and they mirror the lead's items.
                    // A data source that is an IEnumerable of ComboDto is copied into a new list;
                    // any other data source object is assigned as is.
                    cmbOrderSide = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, BackColor = Color.LightGray, ForeColor = Color.Black, Enabled = false, BindingContext = new BindingContext() };
                    if (leadOrderSideComboBox != null)
                    {
                        cmbOrderSide.DisplayMember = "Name";
                        cmbOrderSide.ValueMember = "Id";
                        var leadItems = leadOrderSideComboBox.DataSource as IEnumerable<ComboDto>;
                        if (leadItems != null)
                        {
                            cmbOrderSide.DataSource = leadItems.ToList();
                        }
                        else
                        {
                            cmbOrderSide.DataSource = leadOrderSideComboBox.DataSource;
                        }
                    }

                    cmbSymbolType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, BackColor = Color.LightGray, ForeColor = Color.Black, Enabled = false, BindingContext = new BindingContext() };
                    if (leadSymbolTypeComboBox != null)
                    {
                        cmbSymbolType.DisplayMember = "Name";
                        cmbSymbolType.ValueMember = "Id";
                        var leadItems = leadSymbolTypeComboBox.DataSource as IEnumerable<ComboDto>;
                        if (leadItems != null)
                        {
                            cmbSymbolType.DataSource = leadItems.ToList();
                        }
                        else
                        {
                            cmbSymbolType.DataSource = leadSymbolTypeComboBox.DataSource;
                        }
                    }

                    // Hook the live relay stream triggers from the Lead leg context
                    if (leadOrderSideComboBox != null && leadSymbolTypeComboBox != null)
                    {
                        // Synchronization runs once immediately and then on every lead selection
                        // change. One pair of handlers is attached per follower leg.
                        SynchronizeWithLeadLeg();
                        leadOrderSideComboBox.SelectedIndexChanged += (s, e) => SynchronizeWithLeadLeg();
                        leadSymbolTypeComboBox.SelectedIndexChanged += (s, e) => SynchronizeWithLeadLeg();
                    }
                }

                // Restore stored venue value before applying filters
                if (leg.VenuePoolIds != null && leg.VenuePoolIds.Count > 0)
                {
                    // Only the first stored venue pool id is used, because the leg shows a single
                    // venue.
                    cmbSingleVenue.SelectedValue = leg.VenuePoolIds.First();
                }

                // Fallback: ensure a venue is selected instead of remaining blank
                if (cmbSingleVenue.SelectedIndex == -1 && cmbSingleVenue.Items.Count > 0) cmbSingleVenue.SelectedIndex = 0;

                // Ensure SymbolType is populated after venue selection and any DataSource swapping
                if (cmbSymbolType.SelectedIndex == -1 && cmbSymbolType.Items.Count > 0) cmbSymbolType.SelectedIndex = 0;

                // Both venue and instrument type changes re-run the symbol filtering for this leg
                // only, since each closure captures this leg's three combos.
                cmbSingleVenue.SelectedIndexChanged += delegate { HandleLegSymbolFiltering(cmbSingleVenue, cmbSymbol, cmbSymbolType); };
                cmbSymbolType.SelectedIndexChanged += delegate { HandleLegSymbolFiltering(cmbSingleVenue, cmbSymbol, cmbSymbolType); };

                // Filtering runs once before the stored symbol is restored, so the symbol list
                // already holds items for SelectedValue to match. Reversing these two lines would
                // leave the stored symbol unselected.
                HandleLegSymbolFiltering(cmbSingleVenue, cmbSymbol, cmbSymbolType);
                // Guid.Empty means no symbol was stored, so the selection left by filtering stays.
                if (leg.SymbolId != Guid.Empty) cmbSymbol.SelectedValue = leg.SymbolId;

                // ==========================================
                // 2. LEG PANEL CONSTRUCTION
                // ==========================================
                var tlpLeg = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, AutoScroll = true, BackColor = Color.FloralWhite };
                tlpLeg.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
                tlpLeg.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
                tlpLeg.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
                tlpLeg.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));

                // This map also holds editors that are never placed in the grid: a hidden market
                // data list and text boxes for depth, condition and metadata. They are reachable
                // only through _legControlMap. Depth defaults to "5" when null. Metadata is joined
                // as "a=1; b=2", and a single space stands in when the metadata is null.
                var legControls = new Dictionary<string, Control>
                {
                    { "Execution Role", txtRole },
                    { "Strategy Group", txtGroup },
                    { "Active State", chkActive },
                    { "Venue Pools", cmbSingleVenue },
                    { "Instrument Key", cmbSymbol },
                    { "Order Side", cmbOrderSide },
                    { "Instrument Type", cmbSymbolType },
                    { "Market Data Stream", new CheckedListBox { Visible = false } },
                    { "Order Book Max Depth", new TextBox { Text = leg.OrderBookMaxDepth?.ToString() ?? "5" } },
                    { "Execution Condition", new TextBox { Text = leg.ExecutionCondition } },
                    { "Leg Metadata", new TextBox { Text = leg.Metadata != null ? string.Join("; ", leg.Metadata.Select(kv => $"{kv.Key}={kv.Value}")) : " " } }
                };

                // Every AppendRowLayoutControl call in a group shares rowIdx with a different
                // position number. The increment after each group moves on to a fresh row.
                int rowIdx = 0;
                AddSectionHeader(tlpLeg, "Leg Identity && Configuration State", ref rowIdx);
                AppendRowLayoutControl(tlpLeg, new Label { Text = "Execution Role:" }, txtRole, 0, rowIdx);
                AppendRowLayoutControl(tlpLeg, new Label { Text = "Strategy Group:" }, txtGroup, 1, rowIdx);
                AppendRowLayoutControl(tlpLeg, new Label { Text = "Activation State:" }, chkActive, 2, rowIdx);
                rowIdx++;

                AddSectionHeader(tlpLeg, "Order Routing && Matching Engine Placement", ref rowIdx);
                AppendRowLayoutControl(tlpLeg, new Label { Text = "Venue Gateway:" }, cmbSingleVenue, 0, rowIdx);
                AppendRowLayoutControl(tlpLeg, new Label { Text = "Instrument Type:" }, cmbSymbolType, 1, rowIdx);
                AppendRowLayoutControl(tlpLeg, new Label { Text = "Target Symbol Ticker:" }, cmbSymbol, 2, rowIdx);
                AppendRowLayoutControl(tlpLeg, new Label { Text = "Operational Side:" }, cmbOrderSide, 3, rowIdx);
                rowIdx++;

                tlpLeg.RowCount = rowIdx;
                for (int i = 0; i < tlpLeg.RowCount; i++) tlpLeg.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                // Assignment by leg name overwrites, so if two legs share a name, only the later
                // leg's controls stay in the map.
                _legControlMap[leg.Name] = legControls;
                // The tab title combines sequence and name, for example "Leg 2: Hedge" for
                // sequence 2.
                TabPage legTabPage = new TabPage { Text = $"Leg {leg.SequenceNumber}: {leg.Name}", BackColor = Color.FloralWhite, Padding = new Padding(6) };
                legTabPage.Controls.Add(tlpLeg);
                tabLegsContainer.TabPages.Add(legTabPage);
            }
        }

        #endregion
        #region DYNAMIC MULTI-LEG UI RENDERING ENGINE (BASKET STRATEGY)

        /// <summary>
        /// Follows the same reuse, clear and rebuild pattern as the StableFX builder. It uses a
        /// three-column grid and renders all parameters generically rather than by name, then
        /// delegates the leg tabs to BuildBasketLegsUI.
        /// </summary>
        private void BuildBasketUI(List<StrategyParameterOutputDto> parameters, List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
        {
            // ==========================================
            // Algorithm parameters tab
            // ==========================================
            if (tlpAlgorithmParameters == null)
            {
                tlpAlgorithmParameters = new TableLayoutPanel
                {
                    Dock = DockStyle.Fill,
                    ColumnCount = 3,
                    AutoScroll = true,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    BackColor = Color.FloralWhite
                };
            }

            tlpAlgorithmParameters.SuspendLayout();
            tlpAlgorithmParameters.Controls.Clear();
            tlpAlgorithmParameters.RowStyles.Clear();

            // Enforce clean three-card view grid
            tlpAlgorithmParameters.ColumnCount = 3;
            tlpAlgorithmParameters.ColumnStyles.Clear();
            tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            tlpAlgorithmParameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));

            int currentRow = 0;
            if (parameters != null && parameters.Count > 0)
            {
                AddSectionHeader(tlpAlgorithmParameters, "Algorithm Parameters", ref currentRow);
                // Unlike the StableFX layout, every supplied parameter is passed to the grid
                // renderer, with no named sections or gap rows.
                RenderParametersInGrid(tlpAlgorithmParameters, parameters, ref currentRow);
            }
            else
            {
                RenderNoParametersMessage(tlpAlgorithmParameters, ref currentRow);
            }

            // As in the StableFX builder, each counted row gets an AutoSize style before the panel
            // is placed in its tab.
            tlpAlgorithmParameters.RowCount = currentRow;
            for (int i = 0; i < tlpAlgorithmParameters.RowCount; i++) tlpAlgorithmParameters.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            TabPage paramTabPage = new TabPage
            {
                Text = "Algorithm Parameters",
                BackColor = Color.FloralWhite,
                Padding = new Padding(6)
            };
            paramTabPage.Controls.Add(tlpAlgorithmParameters);
            // The parameters tab is added before BuildBasketLegsUI runs, so it comes ahead of the
            // leg tabs.
            tabLegsContainer.TabPages.Add(paramTabPage);
            tlpAlgorithmParameters.ResumeLayout();

            // ==========================================
            // One tab per leg
            // ==========================================
            BuildBasketLegsUI(parameters, legs, availableVenues);
        }

        #endregion
    }
}
#pragma warning restore CA1416
