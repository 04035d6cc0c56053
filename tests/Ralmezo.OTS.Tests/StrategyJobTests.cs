/*
 * Drives the Strategy Workspace, the ribbon stop buttons and the Currency Pricing form. Private
 * helpers read the forms' non-public fields by reflection and act on the UI thread through OnForm.
 * Create is the shared path: choose a definition, clear, fill name and portfolio, click Create,
 * then poll the cache until an instance with that name appears. Instance names get a random
 * six-character suffix, so a leftover instance from an earlier test cannot match. Lifecycle
 * changes are checked three ways: the form's status label, a strategies spill table on a sheet,
 * and RealtimeApiService.
 */
using System.Reflection;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.DMA;
using Ralmezo.OTS.Excel.Client.Forms;
using Ralmezo.OTS.Excel.Client.Services;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>The Strategy Workspace, the stop buttons and Currency Pricing.</summary>
public sealed class StrategyJobTests(ExcelFixture excel) : ExcelJobTest(excel)
{
    /// <summary>
    /// Looked up on every access, so each call sees the container's current service.
    /// </summary>
    private static CacheDataService Cache => OtsContainer.GetRequiredService<CacheDataService>();

    /// <summary>
    /// Reads a private instance field by name; a misspelled name makes GetField return null, and
    /// the following GetValue call throws NullReferenceException.
    /// </summary>
    internal static T Field<T>(Form form, string name) =>
        (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(form)!;

    /// <summary>
    /// Maps each parameter name to the input control the form generated for it.
    /// </summary>
    internal static Dictionary<string, Control> Parameters(StrategyWorkspaceForm form) => Field<Dictionary<string, Control>>(form, "_paramControlMap");

    /// <summary>
    /// The form is only usable once the definitions combo holds all six definitions, the same count
    /// the cache reports after login.
    /// </summary>
    private StrategyWorkspaceForm OpenWorkspace()
    {
        Run("press btnStrategy");
        var form = WaitForForm<StrategyWorkspaceForm>();
        Assert.True(WaitUntil(() => OnForm(form, () => Field<ComboBox>(form, "cmbDefinitions").Items.Count) == 6));
        return form;
    }

    /// <summary>
    /// FindIndex returns -1 for an unknown name, which leaves the combo with no selection.
    /// </summary>
    private static void Choose(StrategyWorkspaceForm form, string definition) => OnForm(form, () =>
    {
        var definitions = Field<ComboBox>(form, "cmbDefinitions");
        definitions.SelectedIndex = definitions.Items.Cast<StrategyDefinitionDto>().ToList().FindIndex(d => d.Name == definition);
    });

    /// <summary>
    /// Tab captions joined with commas; callers compare with EndsWith, so only the trailing
    /// parameter and leg tabs are pinned.
    /// </summary>
    private static string Tabs(StrategyWorkspaceForm form) =>
        OnForm(form, () => string.Join(",", Field<TabControl>(form, "tabLegsContainer").TabPages.Cast<TabPage>().Select(p => p.Text)));

    private static string Status(StrategyWorkspaceForm form) => OnForm(form, () => Field<Label>(form, "lblStatusValue").Text);

    /// <summary>
    /// The status message is held in a TextBox, despite the field's name.
    /// </summary>
    private static string Message(StrategyWorkspaceForm form) => OnForm(form, () => Field<TextBox>(form, "lblStatusMessageValue").Text);

    /// <summary>Creates an instance of the definition as a trader does: name, portfolio, Create.</summary>
    private static StrategyInstanceDto Create(StrategyWorkspaceForm form, string definition, string name, Action? edit = null)
    {
        // Clear runs before filling in, so Create starts a new instance rather than acting on one
        // already loaded; edit runs after name and portfolio are set and before the click.
        Choose(form, definition);
        Click(form, "btnClear");
        OnForm(form, () =>
        {
            Field<TextBox>(form, "txtInstanceName").Text = name;
            Field<ComboBox>(form, "cmbPortfolio").SelectedIndex = 0;
            edit?.Invoke();
        });
        Click(form, "btnCreate");
        StrategyInstanceDto? created = null;
        // The assignment inside the predicate captures the match; on timeout, the form's status
        // message becomes the failure text.
        Assert.True(WaitUntil(() => (created = Cache.GetAllStrategyInstances().FirstOrDefault(i => i.Name == name)) != null), Message(form));
        return created!;
    }

    [Fact]
    public void WorkspaceBuildsEachDefinition()
    {
        LogIn();
        var form = OpenWorkspace();
        try
        {
            // Dollar Hedge has 11 parameter controls, and its execution mode is a combo that
            // starts on "Immediate".
            Choose(form, "Dollar Hedge");
            Assert.EndsWith("Hedge Parameters,Leg 1: WDO Hedge", Tabs(form));
            Assert.Equal(11, Parameters(form).Count);
            Assert.True(WaitUntil(() => OnForm(form, () => Field<DataGridView>(form, "dgvActiveInstances").Rows.Count) == 1));
            Assert.IsType<ComboBox>(Parameters(form)["HedgeExecutionMode"]);
            Assert.Equal("Immediate", OnForm(form, () => Parameters(form)["HedgeExecutionMode"].Text));

            Choose(form, "Ralmezo Arbitrage");
            Assert.EndsWith("Arbitrage Parameters,Leg 1: Lead WDO,Leg 2: Follow USDT", Tabs(form));
            Assert.Equal(16, Parameters(form).Count);

            Choose(form, "StableFx Arbitrage");
            Assert.EndsWith("StableFX Parameters,Leg 1: Lead Stable,Leg 2: Follow Spot", Tabs(form));
            // Keyed by leg name, then by field label.
            var legs = Field<Dictionary<string, Dictionary<string, Control>>>(form, "_legControlMap");
            // Setting the lead leg's side to 2 is mirrored onto the follow leg, and the private
            // capture method gives every leg the Ask book side.
            OnForm(form, () => ((ComboBox)legs["Lead Stable"]["Order Side"]).SelectedValue = 2);
            Assert.Equal(2, OnForm(form, () => ((ComboBox)legs["Follow Spot"]["Order Side"]).SelectedValue));
            var captured = (List<StrategyLegCreateDto>)OnForm(form, () => typeof(StrategyWorkspaceForm).GetMethod("CaptureStableFxArbitrageLegs", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, null));
            Assert.All(captured, leg => Assert.Equal(OrderBookSide.Ask, leg.OrderBookSide));

            // A definition that comes without a parameter list still gets its legs.
            var stable = Cache.GetAllStrategyDefinitions().Single(d => d.Name == "StableFx Arbitrage");
            var stableParameters = stable.Parameters;
            // The definition is the cache's own object, so its parameters are nulled here and put
            // back in finally.
            stable.Parameters = null!;
            try
            {
                // Choosing Basket first forces StableFx's tabs to be rebuilt from the altered
                // definition.
                Choose(form, "Basket");
                Choose(form, "StableFx Arbitrage");
                Assert.EndsWith("StableFX Parameters,Leg 1: Lead Stable,Leg 2: Follow Spot", Tabs(form));
            }
            finally
            {
                stable.Parameters = stableParameters;
            }

            Choose(form, "Basket");
            Assert.EndsWith("Algorithm Parameters,Leg 1: Core,Leg 2: Satellite", Tabs(form));
            // Basket's Core leg shows its instruments as a checked list with BTCUSDT already
            // checked.
            var instruments = (CheckedListBox)Field<Dictionary<string, Dictionary<string, Control>>>(form, "_legControlMap")["Core"]["Instrument Key"];
            Assert.Equal("BTCUSDT", OnForm(form, () => string.Join(",", instruments.CheckedItems.Cast<ComboDto>().Select(i => i.Name))));

            Choose(form, "Momentum Scalper");
            Assert.EndsWith("Algorithm Parameters,Leg 1: Main,Leg 2: Cover", Tabs(form));
            var tabs = Field<TabControl>(form, "tabLegsContainer");
            // The Cover leg is checked after selecting the last tab, and its side is polled until
            // it reads SELL.
            OnForm(form, () => tabs.SelectedIndex = tabs.TabCount - 1);
            Assert.True(WaitUntil(() => OnForm(form, () => legs["Cover"]["Order Side"].Text) == "SELL"), OnForm(form, () => legs["Cover"]["Order Side"].Text));
            var kinds = Parameters(form).ToDictionary(p => p.Key, p => p.Value.GetType().Name);
            // Integer and decimal parameters render as NumericUpDown, booleans as CheckBox,
            // choices as ComboBox and free text as TextBox.
            Assert.Equal("NumericUpDown,NumericUpDown,CheckBox,ComboBox,TextBox", string.Join(",", new[] { "LookbackPeriods", "EntryThreshold", "UseTrailingStop", "ExecutionStyle", "Notes" }.Select(k => kinds[k])));
            Assert.Equal(("BRL", 20m), OnForm(form, () => (Field<TextBox>(form, "txtBaseCurrency").Text, Field<NumericUpDown>(form, "numMaxOpenOrders").Value)));
        }
        finally
        {
            OnForm(form, form.Close);
        }
    }

    [Fact]
    public void CreateSendsParametersAndLegs()
    {
        LogIn();
        var form = OpenWorkspace();
        try
        {
            Choose(form, "Momentum Scalper");
            Click(form, "btnClear");
            // Empty name with portfolio 0 gives the name error; the second click keeps the name
            // empty and clears the portfolio, yet reports the portfolio, so the portfolio is
            // checked first.
            OnForm(form, () => Field<TextBox>(form, "txtInstanceName").Text = string.Empty);
            OnForm(form, () => Field<ComboBox>(form, "cmbPortfolio").SelectedIndex = 0);
            Click(form, "btnCreate");
            Assert.True(WaitUntil(() => Message(form) == "Validation Error: Please inform a name for this instance."));
            OnForm(form, () => Field<ComboBox>(form, "cmbPortfolio").SelectedIndex = -1);
            Click(form, "btnCreate");
            Assert.True(WaitUntil(() => Message(form) == "Validation Error: Please select a valid Portfolio."));

            // The first six characters of an "N"-format Guid give a short unique suffix, such as
            // "Arb 3f9a1c".
            var name = "Arb " + Guid.NewGuid().ToString("N")[..6];
            var created = Create(form, "Ralmezo Arbitrage", name, () => ((NumericUpDown)Parameters(form)["TargetRatio"]).Value = 1.25m);
            // The edited value reaches the created instance's RuntimeParameters as a JSON number.
            Assert.Equal(1.25m, created.RuntimeParameters!["TargetRatio"].GetDecimal());
            Assert.Equal("Lead WDO,Follow USDT", string.Join(",", created.Legs.OrderBy(l => l.SequenceNumber).Select(l => l.Name)));
            // The lead leg is bound to the id the cache holds for WDOF27.
            Assert.Equal(Cache.GetSymbolId("WDOF27"), created.Legs.Single(l => l.Name == "Lead WDO").SymbolId);
            Assert.True(WaitUntil(() => Status(form) == "CREATED"), Status(form));
        }
        finally
        {
            OnForm(form, form.Close);
        }
    }

    [Fact]
    public async Task LifecycleButtonsDriveTheInstance()
    {
        LogIn();
        NewSheet("Lifecycle");
        // The spill table starts at A1, so instance rows begin at A2.
        Run("A1 =OTS_STRATEGIES_SPILL_TABLE()");
        var form = OpenWorkspace();
        try
        {
            var name = "Momo " + Guid.NewGuid().ToString("N")[..6];
            var instance = Create(form, "Momentum Scalper", name);
            Assert.True(WaitUntil(() => Status(form) == "CREATED"));

            // Each step waits for its button to enable and clicks it. Stop raises a confirmation,
            // so it is clicked later and answered Yes. The label shows the status upper-cased,
            // while the sheet row reads "id|name|Status".
            void Step(string button, string status)
            {
                Assert.True(WaitUntil(() => OnForm(form, () => Find<Button>(form, button).Enabled)), $"{button} stays disabled at {Status(form)}");
                if (button == "btnLifecycleStop")
                {
                    ClickLater(form, button);
                    Answer(DialogResult.Yes);
                }
                else
                {
                    Click(form, button);
                }
                Assert.True(WaitUntil(() => Status(form) == status.ToUpperInvariant()), $"{Status(form)} after {button}");
                Assert.True(WaitUntil(() => Block("A2", 30, 3).Contains($"{instance.Id}|{name}|{status}")), Block("A2", 30, 3));
            }

            Step("btnLifecycleStart", "Started");
            Step("btnLifecyclePause", "Paused");
            Step("btnLifecycleStop", "Stopped");
            // Unload enables only once the instance is stopped.
            Assert.True(WaitUntil(() => OnForm(form, () => Find<Button>(form, "btnUnload").Enabled)));
            Click(form, "btnUnload");
            // The cache is force-refreshed on every poll until the unloaded instance is gone.
            Assert.True(WaitUntil(() => { Cache.RefreshCacheIfNeededAsync(true).GetAwaiter().GetResult(); return Cache.GetStrategyInstance(instance.Id) == null; }));
        }
        finally
        {
            OnForm(form, form.Close);
        }
    }

    [Fact]
    public void UpdateHotReloadsAParameter()
    {
        LogIn();
        var form = OpenWorkspace();
        try
        {
            var instance = Create(form, "Momentum Scalper", "Upd " + Guid.NewGuid().ToString("N")[..6]);
            Assert.True(WaitUntil(() => OnForm(form, () => Find<Button>(form, "btnUpdate").Enabled)), Status(form));
            OnForm(form, () => ((NumericUpDown)Parameters(form)["LookbackPeriods"]).Value = 42m);
            Click(form, "btnUpdate");
            // Update has finished once a message appears, and it must not report a fault.
            Assert.True(WaitUntil(() => Message(form).Length > 0 && !Message(form).Contains("Fault")), Message(form));
            Assert.True(WaitUntil(() =>
            {
                // A forced refresh is needed for the cache to show the saved 42.
                Cache.RefreshCacheIfNeededAsync(true).GetAwaiter().GetResult();
                return Cache.GetStrategyInstance(instance.Id)?.RuntimeParameters?["LookbackPeriods"].GetInt32() == 42;
            }));

            // A value beyond the field's bounds, set from elsewhere, loads as the nearest bound.
            OtsContainer.GetRequiredService<StrategyService>().UpdateStrategyInstanceParametersAsync(new(new("1.0", 1, DateTime.UtcNow), instance.StrategyDefinitionId, instance.Id,
                instance.RiskParametersDto!, [new StrategyParameterIntegerDto { ParameterName = "LookbackPeriods", DefaultValue = 900 }]), CancellationToken.None).GetAwaiter().GetResult();
            // Refreshes so that the 900 just written is what the form loads.
            Cache.RefreshCacheIfNeededAsync(true).GetAwaiter().GetResult();
            // Clearing and then selecting the instance's grid row reloads the form from the cache;
            // the cell set is the first visible one, since WinForms rejects a hidden current cell.
            Click(form, "btnClear");
            OnForm(form, () =>
            {
                var grid = Field<DataGridView>(form, "dgvActiveInstances");
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => Equals(r.Cells["Id"].Value, instance.Id)).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            });
            // 900 loads as 500, the field's bound.
            Assert.True(WaitUntil(() => OnForm(form, () => ((NumericUpDown)Parameters(form)["LookbackPeriods"]).Value) == 500m));
        }
        finally
        {
            OnForm(form, form.Close);
        }
    }

    [Fact]
    public void BoardRowOpensItsInstanceAndClearKeepsTelemetryLive()
    {
        LogIn();
        NewSheet("OpenFromBoard");
        // The dashboard lists instance names in column B, starting at B3.
        Run("press btnStrategyDashboard");
        Assert.True(WaitUntil(() => Block("B3", 100, 1).Contains("FX Pricing Desk")));
        // The row is 3 plus the name's position in that block; for example, index 2 gives row 5,
        // and moving the cursor there makes the workspace open that instance.
        int row = 3 + Block("B3", 100, 1).Split('\n').ToList().IndexOf("FX Pricing Desk");
        Run($"goto C{row}");
        var form = OpenWorkspace();
        try
        {
            Assert.True(WaitUntil(() => OnForm(form, () => Field<TextBox>(form, "txtInstanceName").Text) == "FX Pricing Desk"), Block($"A{row}", 1, 3));
            Assert.True(WaitUntil(() => Status(form) == "STARTED"), Status(form));

            Click(form, "btnClear");
            // After Clear, Create is enabled again; on failure, the message dumps the form's
            // private state and the last three log entries.
            Assert.True(OnForm(form, () => Find<Button>(form, "btnCreate").Enabled), OnForm(form, () => $"{Field<object>(form, "_activeInstance")} {Field<object>(form, "_selectedDefinition")} {Field<Label>(form, "lblStatusValue").Text}") + string.Join("|", Diagnostics.Entries.Skip(Diagnostics.Entries.Count - 3).Select(e => e.Message + e.Exception?.Message)));
            Assert.Equal("OFFLINE", Status(form));

            Create(form, "Momentum Scalper", "Clr " + Guid.NewGuid().ToString("N")[..6]);
            Assert.True(WaitUntil(() => Status(form) == "CREATED"), Status(form));

            // Creating refreshed the cache; another definition still loads, and Create still
            // validates the name first.
            Choose(form, "Ralmezo Arbitrage");
            Click(form, "btnClear");
            OnForm(form, () => Field<TextBox>(form, "txtInstanceName").Text = string.Empty);
            Click(form, "btnCreate");
            // Read without waiting: the name check answers synchronously.
            Assert.Equal("Validation Error: Please inform a name for this instance.", Message(form));
        }
        finally
        {
            OnForm(form, form.Close);
        }
    }

    [Fact]
    public async Task StopAllStopsEveryInstanceAndCancelsOrders()
    {
        LogIn();
        var live = OtsContainer.GetRequiredService<RealtimeApiService>();
        // A resting sell order (5 at 6) gives the panic something to cancel.
        var order = await OtsContainer.GetRequiredService<OrderHandler>()
            .PlaceOrderAsync("ALPHA", "BINANCE", "USDTBRL", "LIMIT", "SELL", 5m, 6m, null, null, "DAY", null, null);
        var orderId = Guid.Parse(order.Split(' ')[2]);
        // The instances running before the panic are recorded so the finally block can restart
        // them.
        var started = live.GetAllStrategyStatuses().Where(s => s.Status == "Started").Select(s => s.StrategyInstanceId).ToList();
        try
        {
            // The panic asks for confirmation first, hence RunAsync followed by Answer.
            var pressing = RunAsync("press btnGlobalPanic");
            Answer(DialogResult.Yes);
            await pressing;
            Assert.True(WaitUntil(() => live.GetAllStrategyStatuses().All(s => s.Status != "Started")));
            Assert.True(WaitUntil(() => live.GetOrder(orderId)?.Status == "Cancelled"));
            Assert.True(WaitUntil(() => Diagnostics.Entries.Any(e => e.Level == "CRITICAL" && e.Message.StartsWith("PANIC STATE ACTIVATED"))));
        }
        finally
        {
            var strategies = OtsContainer.GetRequiredService<StrategyService>();
            // Restarts each recorded instance so later tests find the host as it was.
            foreach (var id in started) await strategies.StartAsync(new(new("1.0", 1, DateTime.UtcNow), id));
        }
    }

    [Fact]
    public async Task StopStrategyButtonStopsTheInstanceUnderTheCursor()
    {
        LogIn();
        var form = OpenWorkspace();
        var instance = Create(form, "Momentum Scalper", "Stop " + Guid.NewGuid().ToString("N")[..6]);
        // Closing the workspace lets the ribbon button act on the sheet.
        OnForm(form, form.Close);
        Assert.True(WaitUntil(() => form.IsDisposed));

        Assert.Contains("btnStopStrategy: label=\"Stop Strategy\" enabled=True", Run("ribbon"));
        NewSheet("StopOne");
        // The button reads the instance id from the sheet, and A1 holds the new instance's id.
        Run($"A1 {instance.Id}");
        var pressing = RunAsync("press btnStopStrategy");
        Answer(DialogResult.Yes);
        await pressing;
        var live = OtsContainer.GetRequiredService<RealtimeApiService>();
        Assert.True(WaitUntil(() => live.GetSnapshot(instance.Id)?.Status == "Stopped"));

        // On B5, an empty cell, the button opens the workspace instead.
        Run("goto B5");
        Run("press btnStopStrategy");
        var opened = WaitForForm<StrategyWorkspaceForm>();
        OnForm(opened, opened.Close);
    }

    [Fact]
    public void CurrencyPricingAddsModifiesAndDeletesPairs()
    {
        LogIn();
        Run("press btnCurrencyPricing");
        var form = WaitForForm<CurrencyPricingForm>();
        try
        {
            var pairs = Find<ListView>(form, "lstPricingPairs");
            // Each row is shown as base/quote, purifier and venues (columns 2, 3, 4 and 7).
            string Rows() => OnForm(form, () => string.Join(";", pairs.Items.Cast<ListViewItem>().Select(i => $"{i.SubItems[2].Text}/{i.SubItems[3].Text} {i.SubItems[4].Text} {i.SubItems[7].Text}")));
            string Feedback() => OnForm(form, () => Find<Label>(form, "lblStatus").Text);
            // Two pairs are loaded before any edit.
            Assert.True(WaitUntil(() => Rows() == "USD/BRL StandardPricePurifier B3, BINANCE;USDT/BRL WDOPricePurifier BINANCE"), Rows());

            // Selecting the USDT row loads its currencies, ticker and first variable (12.5) into
            // the editors.
            OnForm(form, () => pairs.Items[1].Selected = true);
            Assert.True(WaitUntil(() => OnForm(form, () => (string)Find<ComboBox>(form, "cmbBaseCurrency").SelectedItem) == "USDT"));
            Assert.Equal(12.5m, OnForm(form, () => Field<List<NumericUpDown>>(form, "_dynamicNumericInputs")[0].Value));
            Assert.Equal("USDTBRL", OnForm(form, () => (string)Find<ComboBox>(form, "cmbTicker").SelectedItem));

            // A modify of one variable keeps the pair's symbol.
            ListViewItem Leg(string baseCurrency) => pairs.Items.Cast<ListViewItem>().First(i => i.SubItems[2].Text == baseCurrency);
            // Only the first variable changes; column 5 must then show 12.51 and column 8 still
            // USDTBRL.
            OnForm(form, () => Field<List<NumericUpDown>>(form, "_dynamicNumericInputs")[0].Value = 12.51m);
            Click(form, "btnModifyPair");
            Assert.True(WaitUntil(() => OnForm(form, () => Leg("USDT").SubItems[5].Text).StartsWith("12.51")), Feedback());
            Assert.Equal("USDTBRL", OnForm(form, () => Leg("USDT").SubItems[8].Text));

            // Deselecting and clearing puts the form into add mode.
            OnForm(form, () => pairs.SelectedItems.Clear());
            Click(form, "btnClearPair");
            var venues = Find<CheckedListBox>(form, "cmbVenue");
            // Checking BINANCE fills the ticker list with that venue's symbols.
            OnForm(form, () => venues.SetItemChecked(venues.Items.Cast<ComboDto>().ToList().FindIndex(v => v.Name == "BINANCE"), true));
            Assert.True(WaitUntil(() => OnForm(form, () => string.Join(",", Find<ComboBox>(form, "cmbTicker").Items.Cast<string>())) == "BTCUSDT,USDBRL,USDTBRL"));

            void Select(string combo, string value) => OnForm(form, () => Find<ComboBox>(form, combo).SelectedItem = value);
            // Three rejections follow in turn: base equal to quote, a pair already registered, and
            // BRL/USD as the inverse of USD/BRL.
            Select("cmbPurifierType", "StandardPricePurifier");
            Select("cmbTicker", "BTCUSDT");
            Select("cmbBaseCurrency", "BRL");
            Select("cmbQuoteCurrency", "BRL");
            Assert.True(WaitUntil(() => Feedback().StartsWith("Validation Rejection: Base currency cannot be identical")), Feedback());
            Select("cmbBaseCurrency", "USD");
            Assert.True(WaitUntil(() => Feedback() == "Validation Rejection: Pricing pair USD/BRL already registered in cache."), Feedback());
            Select("cmbBaseCurrency", "BRL");
            Select("cmbQuoteCurrency", "USD");
            Assert.True(WaitUntil(() => Feedback() == "Risk Guard Alert: Inverted pricing path USD/BRL detected. Inversion denied."), Feedback());

            // BTC/USDT passes every check, so Add enables.
            Select("cmbBaseCurrency", "BTC");
            Select("cmbQuoteCurrency", "USDT");
            Assert.True(WaitUntil(() => OnForm(form, () => Find<Button>(form, "btnAddPair").Enabled)), Feedback());
            Click(form, "btnAddPair");
            Assert.True(WaitUntil(() => Rows().Contains("BTC/USDT StandardPricePurifier BINANCE")), Feedback());

            // Changing the purifier on the selected BTC row and modifying updates that row in
            // place.
            OnForm(form, () => Leg("BTC").Selected = true);
            Select("cmbPurifierType", "WDOPricePurifier");
            Assert.True(WaitUntil(() => OnForm(form, () => Find<Button>(form, "btnModifyPair").Enabled)), Feedback());
            Click(form, "btnModifyPair");
            Assert.True(WaitUntil(() => Rows().Contains("BTC/USDT WDOPricePurifier BINANCE")), Feedback());

            OnForm(form, () => Leg("BTC").Selected = true);
            Assert.True(WaitUntil(() => OnForm(form, () => Find<Button>(form, "btnDeletePair").Enabled)), Feedback());
            // Delete asks for confirmation, so the click is queued and answered Yes.
            ClickLater(form, "btnDeletePair");
            Answer(DialogResult.Yes);
            Assert.True(WaitUntil(() => !Rows().Contains("BTC/USDT")), Rows());
        }
        finally
        {
            OnForm(form, form.Close);
        }
    }
}
