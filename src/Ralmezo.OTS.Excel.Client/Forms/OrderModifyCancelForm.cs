/*
 * Shows one order and lets the trader change its quantity and price or cancel it through
 * OrderHandler. The order comes from the constructor, from UpdateOrderContext called on any
 * thread, or from an id typed in and loaded from RealtimeApiService's cache. UpdateOrderContext is
 * the only place that sets _order, fills the fields and decides which actions are enabled. Both
 * buttons go through RunAsync, which passes the held order to the handler, turns the venue id back
 * into a name, and colors the returned text green when it starts with "Success".
 */
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.DMA;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.Forms;

/// <summary>
/// Modify and Cancel tabs for one order. It opens on the order given, or empty for an order id to
/// be typed and looked up in the live order cache; an inactive order is shown read-only.
/// </summary>
public sealed class OrderModifyCancelForm : OtsBaseForm
{
    private readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();
    private readonly CacheDataService _cache = OtsContainer.GetRequiredService<CacheDataService>();
    /// <summary>
    /// The order being acted on. While it is null, both actions stay disabled and RunAsync does
    /// nothing.
    /// </summary>
    private OrderSummaryDto? _order;

    private readonly TextBox txtOrderId = new() { Name = "txtOrderId", Width = 280 };
    private readonly Button btnLookup = new() { Name = "btnLookup", Text = "Load", AutoSize = true };
    private readonly Label lblOrderInfo = new() { Name = "lblOrderInfo", AutoSize = true, MaximumSize = new Size(440, 0) };
    private readonly TabControl tabActions = new() { Name = "tabActions", Width = 440, Height = 170 };
    /// <summary>
    /// Values above this cap are clamped in UpdateOrderContext before being assigned.
    /// </summary>
    private readonly NumericUpDown numNewQuantity = new() { Name = "numNewQuantity", Width = 200, Maximum = 1_000_000_000m, DecimalPlaces = 2, TextAlign = HorizontalAlignment.Right };
    private readonly NumericUpDown numNewPrice = new() { Name = "numNewPrice", Width = 200, Maximum = 1_000_000_000m, DecimalPlaces = 4, TextAlign = HorizontalAlignment.Right };
    private readonly TextBox txtModifyReason = new() { Name = "txtModifyReason", Width = 200, Text = "Trader modify request" };
    private readonly Button btnModify = new() { Name = "btnModify", Text = "Modify", AutoSize = true };
    private readonly TextBox txtCancelReason = new() { Name = "txtCancelReason", Width = 200, Text = "Trader cancel request" };
    private readonly Button btnCancelOrder = new() { Name = "btnCancelOrder", Text = "Cancel Order", AutoSize = true };
    private readonly Label lblResult = new() { Name = "lblResult", AutoSize = true, MaximumSize = new Size(440, 0) };

    public OrderModifyCancelForm(OrderSummaryDto? order)
    {
        Text = "Ralmezo OTS - Modify / Cancel Order";
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Padding = new Padding(10);

        var header = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
        header.Controls.AddRange([new Label { Text = "Order Id:", AutoSize = true, Anchor = AnchorStyles.Left }, txtOrderId, btnLookup]);

        tabActions.TabPages.Add(Page("Modify", ("New Quantity", numNewQuantity), ("New Price", numNewPrice), ("Reason", txtModifyReason), (string.Empty, btnModify)));
        tabActions.TabPages.Add(Page("Cancel", ("Reason", txtCancelReason), (string.Empty, btnCancelOrder)));

        var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
        layout.Controls.AddRange([header, lblOrderInfo, tabActions, lblResult]);
        Controls.Add(layout);

        // Text that is not a Guid passes a null order together with the typed text, so the label
        // reports it as not in the live order cache.
        btnLookup.Click += (s, e) => UpdateOrderContext(Guid.TryParse(txtOrderId.Text.Trim(), out var id) ? _realtimeApi.GetOrder(id) : null, txtOrderId.Text);
        // A new price of zero is sent as no price. The venue id is turned back into a name because
        // the handler resolves venues by name.
        btnModify.Click += async (s, e) => await RunAsync((handler, order) => handler.ModifyOrderAsync(order.OrderId,
            _cache.GetVenueName(order.VenueId), order.Ticker, numNewQuantity.Value, numNewPrice.Value > 0 ? numNewPrice.Value : null, txtModifyReason.Text));
        btnCancelOrder.Click += async (s, e) => await RunAsync((handler, order) => handler.CancelOrderAsync(order.OrderId,
            _cache.GetVenueName(order.VenueId), order.Ticker, txtCancelReason.Text));

        // Runs after the controls and handlers exist, so the first order, or the empty prompt, is
        // shown with the correct button state.
        UpdateOrderContext(order);
    }

    /// <summary>
    /// Builds a two-column grid of caption and input. An empty caption keeps a button in the input
    /// column.
    /// </summary>
    private static TabPage Page(string title, params (string Caption, Control Input)[] rows)
    {
        var grid = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, Padding = new Padding(6) };
        foreach (var (caption, input) in rows)
        {
            grid.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            grid.Controls.Add(input);
        }
        var page = new TabPage(title) { Name = "tab" + title };
        page.Controls.Add(grid);
        return page;
    }

    /// <summary>Shows another order (or none) in the open window; callable from any thread.</summary>
    public void UpdateOrderContext(OrderSummaryDto? order) => UpdateOrderContext(order, null);

    /// <summary>
    /// When called from another thread, the update is posted to the window's thread and happens
    /// later. The caller does not wait for it.
    /// </summary>
    private void UpdateOrderContext(OrderSummaryDto? order, string? typedId)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new Action(() => UpdateOrderContext(order, typedId)));
            return;
        }

        _order = order;
        txtOrderId.ReadOnly = order != null;
        // A held order's id replaces the typed text. Without one, the typed text stays in the box
        // so it can be corrected.
        txtOrderId.Text = order?.OrderId.ToString() ?? typedId ?? string.Empty;
        lblResult.Text = string.Empty;
        if (order is null)
        {
            lblOrderInfo.Text = typedId is null ? "Type an order id and press Load." : $"Order '{typedId}' is not in the live order cache.";
            btnModify.Enabled = btnCancelOrder.Enabled = false;
            return;
        }

        lblOrderInfo.Text = $"{order.OrderSide} {order.OrderQuantity} {order.Ticker} @ {order.OrderPrice} ({order.OrderType}) - {order.Status}" +
            $"{Environment.NewLine}Venue: {_cache.GetVenueName(order.VenueId)}  Executed: {order.ExecutedQuantity}";
        // NumericUpDown throws if Value is set outside its range. So a quantity over 1,000,000,000
        // is shown as the maximum, and a negative price as 0.
        numNewQuantity.Value = Math.Min(numNewQuantity.Maximum, order.OrderQuantity);
        numNewPrice.Value = Math.Min(numNewPrice.Maximum, Math.Max(0, order.OrderPrice));
        // An inactive order disables both actions and makes every input read-only.
        btnModify.Enabled = btnCancelOrder.Enabled = order.IsActive;
        numNewQuantity.ReadOnly = numNewPrice.ReadOnly = txtModifyReason.ReadOnly = txtCancelReason.ReadOnly = !order.IsActive;
        if (!order.IsActive) lblResult.Text = $"The order is no longer active ({order.Status}): shown read-only.";
    }

    private async Task RunAsync(Func<OrderHandler, OrderSummaryDto, Task<string>> action)
    {
        if (_order is null) return;
        // Both buttons stay disabled during the send so that a second click cannot send again.
        btnModify.Enabled = btnCancelOrder.Enabled = false;
        lblResult.ForeColor = Color.DimGray;
        lblResult.Text = "Sending...";
        string result = await action(OtsContainer.GetRequiredService<OrderHandler>(), _order);
        lblResult.ForeColor = result.StartsWith("Success") ? Color.DarkGreen : Color.DarkRed;
        lblResult.Text = result;
        // The buttons are re-enabled from the IsActive of the order held at this point. The result
        // text does not refresh the order's status.
        btnModify.Enabled = btnCancelOrder.Enabled = _order.IsActive;
    }
}
