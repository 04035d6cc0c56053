/*
 * Runs orders end to end. Orders are placed through OrderHandler, the new-order and modify/cancel
 * windows, ribbon buttons, and the DMA worksheet functions. Each result is checked in the realtime
 * cache, on a board, or in cells. RestingOrder creates a limit order and waits until the cache
 * holds it, so later steps can modify or cancel that order. Window controls are driven on the
 * window's own thread through OnForm and Click. Commands that open a modal window go through
 * RunAsync or ClickLater, so the test thread stays free to answer it.
 */
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.DMA;
using Ralmezo.OTS.Excel.Client.Forms;
using Ralmezo.OTS.Excel.Client.Services;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>Orders placed, modified and cancelled from the forms, the ribbon and the DMA functions.</summary>
public sealed class OrderJobTests(ExcelFixture excel) : ExcelJobTest(excel)
{
    /// <summary>
    /// The add-in's own realtime cache, which its hub feed fills.
    /// </summary>
    private static RealtimeApiService Live => OtsContainer.GetRequiredService<RealtimeApiService>();

    /// <summary>A resting limit order placed through the handler, as the forms place it.</summary>
    private static Guid RestingOrder(decimal quantity = 100m, decimal price = 5.1m)
    {
        // The new order id is the third space-separated word of the handler's result.
        var result = OtsContainer.GetRequiredService<OrderHandler>()
            .PlaceOrderAsync("ALPHA", "BINANCE", "USDTBRL", "LIMIT", "BUY", quantity, price, null, null, "DAY", null, null).GetAwaiter().GetResult();
        var id = Guid.Parse(result.Split(' ')[2]);
        // Waits until the cache knows the order, so callers can read Live.GetOrder straight away.
        Assert.True(WaitUntil(() => Live.GetOrder(id) != null), result);
        return id;
    }

    [Fact]
    public void NewOrderFormPlacesLimitAndMarketOrders()
    {
        LogIn();
        NewSheet("NewOrders");
        Run("A1 =OTS_ORDERS_SPILL_TABLE()");
        Run("press btnNewOrder");
        var form = WaitForForm<OrderPlaceForm>();
        try
        {
            // Reads the symbol list's item names. Setting the venue text filters this list.
            string Symbols() => OnForm(form, () => string.Join(",", Find<ComboBox>(form, "cmbSymbol").Items.Cast<ComboDto>().Select(s => s.Name)));
            OnForm(form, () => Find<ComboBox>(form, "cmbVenue").Text = "B3");
            Assert.Equal("USDBRL,WDOF27", Symbols());
            OnForm(form, () => Find<ComboBox>(form, "cmbVenue").Text = "BINANCE");
            Assert.Equal("BTCUSDT,USDBRL,USDTBRL", Symbols());

            // Refills every field on each call, clears the result label and clicks Send. It then
            // waits for a label text that is neither empty nor "Sending...".
            string Send(string type, decimal quantity, decimal price)
            {
                OnForm(form, () =>
                {
                    Find<ComboBox>(form, "cmbPortfolio").Text = "BETA";
                    Find<ComboBox>(form, "cmbSymbol").Text = "USDTBRL";
                    Find<ComboBox>(form, "cmbType").Text = type;
                    Find<ComboBox>(form, "cmbSide").Text = "Buy";
                    Find<NumericUpDown>(form, "numQuantity").Value = quantity;
                    Find<NumericUpDown>(form, "numPrice").Value = price;
                    // Clearing the label keeps an earlier result from being read as this one.
                    Find<Label>(form, "lblResult").Text = string.Empty;
                });
                Click(form, "btnSend");
                string result = string.Empty;
                Assert.True(WaitUntil(() => (result = OnForm(form, () => Find<Label>(form, "lblResult").Text)) is { Length: > 0 } && result != "Sending..."));
                return result;
            }

            var limit = Send("Limit", 250m, 5.25m);
            Assert.StartsWith("Success: order ", limit);
            var limitId = limit.Split(' ')[2];
            // The spill table's headers sit in A1, so orders start at A2. Ribbon boards start at
            // A3 because they also have a title row.
            Assert.True(WaitUntil(() => Block("A2", 100, 1).Contains(limitId)));
            // The order must be live and New, at the price typed into the form.
            Assert.Equal(("New", true, 5.25m), (Live.GetOrder(Guid.Parse(limitId)).Status, Live.GetOrder(Guid.Parse(limitId)).IsActive, Live.GetOrder(Guid.Parse(limitId)).OrderPrice));

            var market = Send("Market", 300m, 0m);
            var marketId = market.Split(' ')[2];
            // The fills watch spills across row 1: P1 holds an id and R1 the filled quantity.
            Run($"P1 =OTS_ORDER_WATCH_FILLS(\"{marketId}\")");
            Assert.True(WaitForCell("R1", t => t == "300"), Block("P1", 1, 4));
            Assert.True(Guid.TryParse(Cell("P1"), out _));
            Assert.Equal("Filled", Live.GetOrder(Guid.Parse(marketId)).Status);

            // A zero quantity is refused, and the label shows the exception type in brackets
            // followed by its message.
            Assert.Equal("[OrderPlacementException] Quantity must be greater than zero (got 0).", Send("Limit", 0m, 5m));
        }
        finally
        {
            // Closes the window on its own thread, even after a failure, so no window is left
            // open.
            OnForm(form, form.Close);
        }
    }

    [Fact]
    public void DmaNewOrderFiresOnceWhenTheTriggerTurnsTrue()
    {
        LogIn();
        NewSheet("Dma");
        Run("A1 FALSE");
        // Arguments left empty are skipped. The last argument, C1, is the cell where the result
        // text is written.
        Run("B1 =OTS_DMA_NEW_ORDER(A1, \"ALPHA\", \"BINANCE\", \"USDTBRL\", \"LIMIT\", \"BUY\", 10, 5.2, , , \"DAY\", , , C1)");
        Assert.Equal("#WAITING_TRIGGER", Cell("B1"));
        int before = Live.GetAllOrders().Count;

        Run("A1 TRUE");
        Assert.True(WaitForCell("C1", t => t.StartsWith("Success")), Cell("C1"));
        // After firing, the function sets its trigger cell back to FALSE.
        Assert.Equal("FALSE", Cell("A1"));
        Assert.True(WaitUntil(() => Live.GetAllOrders().Count == before + 1));
        // Waits a second and counts again, so a second order sent later would still be caught.
        Thread.Sleep(1000);
        Assert.Equal(before + 1, Live.GetAllOrders().Count);

        Run("A2 TRUE");
        // The trigger is already TRUE when the formula is entered, so it fires at once. An unknown
        // portfolio is reported in the result cell.
        Run("B2 =OTS_DMA_NEW_ORDER(A2, \"GAMMA\", \"BINANCE\", \"USDTBRL\", \"LIMIT\", \"BUY\", 10, 5.2, , , \"DAY\", , , C2)");
        Assert.True(WaitForCell("C2", t => t == "Unknown portfolio: 'GAMMA'."), Cell("C2"));
    }

    [Fact]
    public void ModifyFromTheBoardTheFormAndTheSheet()
    {
        LogIn();
        var id = RestingOrder();
        NewSheet("Modify");
        Run("press btnViewOrders");
        Assert.True(WaitUntil(() => Block("A3", 100, 1).Contains(id.ToString())));
        // Row number of the order is 3 plus its index among the lines read from A3.
        int row = 3 + Block("A3", 100, 1).Split('\n').ToList().IndexOf(id.ToString());

        Run($"goto A{row}");
        Run("press btnModifyOrder");
        var form = WaitForForm<OrderModifyCancelForm>();
        // With that row selected, the modify window opens on the selected order's id.
        Assert.Equal(id.ToString(), OnForm(form, () => Find<TextBox>(form, "txtOrderId").Text));
        OnForm(form, () => { Find<NumericUpDown>(form, "numNewQuantity").Value = 150m; Find<NumericUpDown>(form, "numNewPrice").Value = 5.3m; });
        Click(form, "btnModify");
        Assert.True(WaitUntil(() => OnForm(form, () => Find<Label>(form, "lblResult").Text).StartsWith("Success")));
        Assert.True(WaitUntil(() => Block($"H{row}", 1, 2) == "5.3|150"), Block($"A{row}", 1, 13));

        // The open window is retargeted on its own thread, not on Excel's.
        Run("goto Q1");
        // This makes WinForms throw if the ribbon handler touches the open window from Excel's
        // thread. Selecting a cell with no order must still clear the id box through the window's
        // own thread.
        Control.CheckForIllegalCrossThreadCalls = true;
        try
        {
            Run("press btnModifyOrder");
            Assert.True(WaitUntil(() => OnForm(form, () => Find<TextBox>(form, "txtOrderId").Text) == string.Empty));
        }
        finally
        {
            // The setting is static, so it is put back for the other tests.
            Control.CheckForIllegalCrossThreadCalls = false;
        }
        OnForm(form, () => Find<TextBox>(form, "txtOrderId").Text = id.ToString());
        Click(form, "btnLookup");
        // Lookup fills the info label from the order, which now shows the modified quantity.
        Assert.True(WaitUntil(() => OnForm(form, () => Find<Label>(form, "lblOrderInfo").Text).StartsWith("Buy 150 USDTBRL")));
        OnForm(form, form.Close);

        Run("R1 TRUE");
        // Arguments are trigger, id, venue, symbol, quantity, price, an active flag, a reason and
        // the result cell.
        Run($"R2 =OTS_DMA_MODIFY_ORDER(R1, \"{id}\", \"BINANCE\", \"USDTBRL\", 175, 5.35, TRUE, \"from the sheet\", R3)");
        Assert.True(WaitForCell("R3", t => t.StartsWith("Success")), Cell("R3"));
        Assert.True(WaitUntil(() => Live.GetOrder(id).OrderQuantity == 175m));
        Run($"S2 =OTS_DMA_MODIFY_ORDER(TRUE, \"{id}\", \"BINANCE\", \"USDTBRL\", 175, 5.35, FALSE, \"inactive\", S3)");
        // With the active flag FALSE, the cell itself shows #ORDER_INACTIVE and nothing is sent.
        Assert.Equal("#ORDER_INACTIVE", Cell("S2"));

        // A literal TRUE trigger is turned off after firing; the active flag stays as typed.
        Run($"T2 =OTS_DMA_MODIFY_ORDER(TRUE, \"{id}\", \"BINANCE\", \"USDTBRL\", 180, 5.35, TRUE, \"literal\")");
        Assert.True(WaitUntil(() => Live.GetOrder(id).OrderQuantity == 180m));
        // The "sheet" command prints formulas. The literal TRUE trigger must have been rewritten
        // to FALSE, while the active flag stays TRUE.
        Assert.True(WaitUntil(() => Run("sheet").Contains($"=OTS_DMA_MODIFY_ORDER(FALSE, \"{id}\", \"BINANCE\", \"USDTBRL\", 180, 5.35, TRUE, \"literal\")")), Run("sheet"));
    }

    [Fact]
    public async Task CancelFromTheRibbonTheFormAndTheSheet()
    {
        LogIn();
        var quick = RestingOrder();
        NewSheet("Cancel");
        Run($"A1 {quick}");
        Run("goto A1");
        // Drops earlier output, so the later search sees only what this cancel prints.
        Excel.TakeOutput();
        // The confirmation box is modal on Excel's thread, so the press runs in the background
        // while Answer clicks Yes.
        var pressing = RunAsync("press btnCancelOrder");
        Answer(DialogResult.Yes);
        await pressing;
        Assert.True(WaitUntil(() => Live.GetOrder(quick).Status == "Cancelled"));
        Assert.True(WaitUntil(() => Excel.TakeOutput().Contains("Order cancelled successfully.")));

        // The selected order is already cancelled, so the press opens the details window saying
        // so, with Cancel disabled.
        Run("press btnCancelOrder");
        var details = WaitForForm<OrderModifyCancelForm>();
        Assert.True(WaitUntil(() => OnForm(details, () => Find<Label>(details, "lblResult").Text).Contains("no longer active")));
        Assert.False(OnForm(details, () => Find<Button>(details, "btnCancelOrder").Enabled));

        var viaForm = RestingOrder();
        // Points the open window at another order on its own thread, which enables Cancel again.
        details.Invoke(() => details.UpdateOrderContext(Live.GetOrder(viaForm)));
        Assert.True(WaitUntil(() => OnForm(details, () => Find<Button>(details, "btnCancelOrder").Enabled)), "form not on the order");
        // Tab index 1 holds the cancel controls.
        OnForm(details, () => Find<TabControl>(details, "tabActions").SelectedIndex = 1);
        Click(details, "btnCancelOrder");
        Assert.True(WaitUntil(() => Live.GetOrder(viaForm).Status == "Cancelled"), OnForm(details, () => Find<Label>(details, "lblResult").Text));
        OnForm(details, details.Close);

        var viaSheet = RestingOrder();
        Run("B1 TRUE");
        // Uses the same argument order as modify, without quantity and price: trigger, id, venue,
        // symbol, active flag, reason, result cell.
        Run($"B2 =OTS_DMA_CANCEL_ORDER(B1, \"{viaSheet}\", \"BINANCE\", \"USDTBRL\", TRUE, \"from the sheet\", B3)");
        Assert.True(WaitForCell("B3", t => t.StartsWith("Success")), Cell("B3"));
        Assert.True(WaitUntil(() => Live.GetOrder(viaSheet).Status == "Cancelled"));
    }

    [Fact]
    public void FillsBoardBuildsAnAuditSheetPerOrder()
    {
        LogIn();
        var fill = OtsContainer.GetRequiredService<OrderHandler>()
            .PlaceOrderAsync("ALPHA", "BINANCE", "BTCUSDT", "MARKET", "SELL", 0.1m, null, null, null, "IOC", null, null).GetAwaiter().GetResult();
        var id = fill.Split(' ')[2];
        // A market IOC sell of 0.1 should produce exactly one execution.
        Assert.True(WaitUntil(() => Live.GetExecutions(Guid.Parse(id)).Count == 1));

        NewSheet("FillsStart");
        Run("A1 not an order");
        Excel.TakeOutput();
        Run("press btnViewFills");
        // A cell that holds no order id gives this message instead of a sheet.
        Assert.True(WaitUntil(() => Excel.TakeOutput().Contains("Select the exact cell containing the OrderId")));

        Run($"A1 {id}");
        Run("press btnViewFills");
        // The audit sheet name is "Audit_" plus the first 25 of the id's 32 hex digits with the
        // hyphens removed, in upper case.
        var sheet = $"Audit_{id.Replace("-", string.Empty).Substring(0, 25).ToUpperInvariant()}";
        Assert.True(WaitUntil(() => Run("sheets").Contains("* " + sheet)), Run("sheets"));
        // Checks the sheet's layout: the status in B14, the ticker row at A7, a MODIFY ORDER block
        // from A18 and CANCEL ORDER at A26.
        Assert.True(WaitForCell("B14", t => t == "Filled"), Block("A1", 16, 2));
        Assert.Equal("Ticker|BTCUSDT", Block("A7", 1, 2));
        Assert.Equal("MODIFY ORDER\nNew Quantity", Block("A18", 2, 1));
        Assert.Equal("CANCEL ORDER", Cell("A26"));
        Assert.True(WaitForCell("E3", t => t.Length > 0 && !t.StartsWith("#")), Block("D2", 2, 4));
        // The fills row shows the executed quantity 0.1 in F3.
        Assert.Equal("0.1", Cell("F3"));

        Run("goto FillsStart!A1");
        Run("press btnViewFills");
        Assert.True(WaitUntil(() => Run("sheets").Contains("* " + sheet)));
        // Pressing again for the same order reuses its sheet, so exactly one sheet has that name.
        Assert.Equal(1, Run("sheets").Split('\n').Count(l => l.EndsWith(sheet)));

        // Another order whose id begins with the same characters gets a board of its own.
        var twin = id.Substring(0, 8) + Guid.NewGuid().ToString().Substring(8);
        Run("goto FillsStart!A2");
        Run($"A2 {twin}");
        Run("press btnViewFills");
        // The new board names the twin order in B2, not the first order.
        Assert.True(WaitUntil(() => Cell("B2") == twin), Run("sheets"));
    }

    [Fact]
    public void FillWatchAndFieldLists()
    {
        LogIn();
        var fill = OtsContainer.GetRequiredService<OrderHandler>()
            .PlaceOrderAsync("BETA", "BINANCE", "USDTBRL", "MARKET", "BUY", 40m, null, null, null, "IOC", null, null).GetAwaiter().GetResult();
        var id = fill.Split(' ')[2];
        NewSheet("Fills");
        // Fill indexes start at 1, so this watch reads the quantity of the first fill.
        Run($"A1 =OTS_WATCH_FILL(\"{id}\", 1, FIELD_FILL_QTY())");
        Run($"A2 =OTS_WATCH_FILL(\"{id}\", 1, FIELD_FILL_ORDERID())");
        Run($"A3 =OTS_WATCH_FILL(\"{id}\", 2, FIELD_FILL_QTY())");
        Run($"A4 =OTS_WATCH_FILL(\"{id}\", 0, FIELD_FILL_QTY())");
        Run("B1 =OTS_ORDER_FIELDS()");
        Run("C1 =OTS_FILL_FIELDS()");
        Assert.True(WaitForCell("A1", t => t == "40"), Cell("A1"));
        // A fill index not yet reached shows #WAITING, and index 0 is refused with #INVALID_INDEX.
        Assert.Equal($"{id}\n#WAITING\n#INVALID_INDEX", Block("A2", 3, 1));
        Assert.Equal("ExecutionId", Cell("C1"));
        // The order field list spills down column B. OrderQuantity must appear within its first 15
        // names.
        Assert.Contains("OrderQuantity", Block("B1", 15, 1));
    }
}
