/*
 * A new-order ticket whose lists come from CacheDataService and whose Send button makes one
 * PlaceOrderAsync call on OrderHandler, showing the text that comes back. Choosing a venue rebinds
 * the symbol list to that venue's symbols. Choosing a symbol sets the price and quantity decimals,
 * the quantity maximum and its step from that symbol's details. The form passes the controls'
 * display texts rather than their bound ids, and OrderHandler resolves those names again.
 */
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.DMA;
using Ralmezo.OTS.Excel.Client.Services;

namespace Ralmezo.OTS.Excel.Client.Forms;

/// <summary>
/// New order ticket. The lists come from the reference cache (symbols follow the venue, and the
/// chosen symbol's scales set the decimals); Send hands the ticket to OrderHandler and shows its
/// answer.
/// </summary>
public sealed class OrderPlaceForm : OtsBaseForm
{
    private readonly CacheDataService _cache = OtsContainer.GetRequiredService<CacheDataService>();

    private readonly ComboBox cmbPortfolio = NewList("cmbPortfolio");
    private readonly ComboBox cmbVenue = NewList("cmbVenue");
    private readonly ComboBox cmbSymbol = NewList("cmbSymbol");
    private readonly ComboBox cmbType = NewList("cmbType");
    private readonly ComboBox cmbSide = NewList("cmbSide");
    private readonly NumericUpDown numQuantity = NewNumber("numQuantity");
    private readonly NumericUpDown numPrice = NewNumber("numPrice");
    private readonly NumericUpDown numStopPrice = NewNumber("numStopPrice");
    private readonly ComboBox cmbPeg = NewList("cmbPeg");
    private readonly ComboBox cmbTimeInForce = NewList("cmbTimeInForce");
    /// <summary>
    /// While the check box is unchecked, the order is sent without an expiration date.
    /// </summary>
    private readonly DateTimePicker dtpExpiration = new() { Name = "dtpExpiration", ShowCheckBox = true, Checked = false, Width = 220 };
    private readonly TextBox txtAccount = new() { Name = "txtAccount", Width = 220 };
    private readonly Button btnSend = new() { Name = "btnSend", Text = "Send", AutoSize = true, BackColor = Color.FromArgb(242, 142, 43) };
    private readonly Label lblResult = new() { Name = "lblResult", AutoSize = true, MaximumSize = new Size(420, 0) };

    public OrderPlaceForm()
    {
        Text = "Ralmezo OTS - New Order";
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Padding = new Padding(10);

        // Controls fill the two columns in the order they are added, caption then input. Send and
        // the result label share the last row.
        var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
        (string, Control)[] rows =
        [
            ("Portfolio", cmbPortfolio), ("Venue", cmbVenue), ("Symbol", cmbSymbol), ("Type", cmbType), ("Side", cmbSide),
            ("Quantity", numQuantity), ("Price", numPrice), ("Stop Price", numStopPrice), ("Peg", cmbPeg),
            ("Time in Force", cmbTimeInForce), ("Expiration", dtpExpiration), ("Account", txtAccount)
        ];
        foreach (var (caption, input) in rows)
        {
            layout.Controls.Add(new Label { Text = caption + ":", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(input);
        }
        layout.Controls.Add(btnSend);
        layout.Controls.Add(lblResult);
        Controls.Add(layout);

        // Portfolios, venues and symbols bind their Guid as the value. Order types, sides, time in
        // force and pegs bind their enum number.
        Bind(cmbPortfolio, _cache.GetCachedPortfolios(), nameof(ComboDto.Value));
        Bind(cmbType, _cache.GetOrderTypes(), nameof(ComboDto.Id));
        Bind(cmbSide, _cache.GetOrderSides(), nameof(ComboDto.Id));
        Bind(cmbTimeInForce, _cache.GetTimeInForce(), nameof(ComboDto.Id));
        // The leading blank item lets the trader choose no peg. Its empty text is later sent as
        // null.
        Bind(cmbPeg, [new ComboDto(0, string.Empty), .. _cache.GetPegType()], nameof(ComboDto.Id));
        // The selection handlers are attached before the venue list is bound. The direct
        // LoadSymbols call then matches the symbols to whatever venue ends up selected.
        cmbVenue.SelectedIndexChanged += (s, e) => LoadSymbols();
        cmbSymbol.SelectedIndexChanged += (s, e) => ApplySymbolDetails();
        Bind(cmbVenue, _cache.GetCachedVenues(), nameof(ComboDto.Value));
        LoadSymbols();
        btnSend.Click += BtnSend_Click;
    }

    /// <summary>
    /// DropDownList limits Text to the listed names, so the text sent is always a name taken from
    /// the cache.
    /// </summary>
    private static ComboBox NewList(string name) => new() { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };

    /// <summary>
    /// Starts with two decimals until a symbol's scales are applied.
    /// </summary>
    private static NumericUpDown NewNumber(string name) =>
        new() { Name = name, Width = 220, Maximum = 1_000_000_000m, DecimalPlaces = 2, ThousandsSeparator = true, TextAlign = HorizontalAlignment.Right };

    private void LoadSymbols()
    {
        // With no venue selected, the symbol list is bound empty.
        var venueId = cmbVenue.SelectedValue is Guid id ? id : Guid.Empty;
        Bind(cmbSymbol, venueId == Guid.Empty ? [] : _cache.GetCachedSymbolsByVenue(venueId), nameof(ComboDto.Value));
        ApplySymbolDetails();
    }

    /// <summary>The symbol's scales set the decimals, and its lot limits bound the quantity.</summary>
    private void ApplySymbolDetails()
    {
        // Without both a venue and a symbol selected, the previous decimals and limits are kept.
        if (cmbVenue.SelectedValue is not Guid venueId || cmbSymbol.SelectedValue is not Guid symbolId) return;
        var details = _cache.GetSymbolDetails(venueId, symbolId);
        // Scales are clamped to 0–10. For example, a PriceScale of 12 gives 10 decimals and -1
        // gives 0.
        numPrice.DecimalPlaces = numStopPrice.DecimalPlaces = Math.Min(10, Math.Max(0, details.PriceScale));
        numQuantity.DecimalPlaces = Math.Min(10, Math.Max(0, details.QuantityScale));
        // A MaxQuantity of 0 or less leaves a maximum of 1, so the control always keeps a usable
        // range.
        numQuantity.Maximum = Math.Max(details.MaxQuantity, 1m);
        // For example, a RoundLot of 100 makes the arrows step by 100. A RoundLot of 0 steps by 1.
        numQuantity.Increment = details.RoundLot > 0 ? details.RoundLot : 1m;
    }

    /// <summary>
    /// Send is disabled for the duration of the call, and the finally block re-enables it even if
    /// the call throws.
    /// </summary>
    private async void BtnSend_Click(object? sender, EventArgs e)
    {
        btnSend.Enabled = false;
        lblResult.ForeColor = Color.DimGray;
        lblResult.Text = "Sending...";
        try
        {
            var handler = OtsContainer.GetRequiredService<OrderHandler>();
            // A zero price or stop price is sent as none. Account text that is not an integer is
            // sent as null.
            string result = await handler.PlaceOrderAsync(
                cmbPortfolio.Text, cmbVenue.Text, cmbSymbol.Text, cmbType.Text, cmbSide.Text, numQuantity.Value,
                numPrice.Value > 0 ? numPrice.Value : null,
                numStopPrice.Value > 0 ? numStopPrice.Value : null,
                string.IsNullOrEmpty(cmbPeg.Text) ? null : cmbPeg.Text,
                cmbTimeInForce.Text,
                dtpExpiration.Checked ? dtpExpiration.Value : null,
                int.TryParse(txtAccount.Text, out var account) ? account : null);

            lblResult.ForeColor = result.StartsWith("Success") ? Color.DarkGreen : Color.DarkRed;
            lblResult.Text = result;
        }
        finally
        {
            btnSend.Enabled = true;
        }
    }
}
