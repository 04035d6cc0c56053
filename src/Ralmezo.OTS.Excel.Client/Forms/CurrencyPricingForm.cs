/*
 * Administers the currency pricing pairs stored as legs of the first cached strategy instance
 * whose plugin name is "Currency Pricing", through a WinForms form. At construction the form reads
 * venues and strategy instances from CacheDataService and fills the leg grid. It keeps each leg's
 * decoded pair both in _activePairsList and in the row's Tag. Selecting a row copies that pair
 * into the input controls and sets _strategyInstanceLegId, which marks editing mode; most input
 * changes route through ValidateFormInputs to enable Add, Modify or Delete. Each button sends a
 * command through StrategyService and, on success, reloads the cache, rebuilds the grid and clears
 * the inputs, in that order.
 */
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common;
using Ralmezo.OTS.Common.Enums.Trading;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;
using System.Text.Json;

#nullable disable
namespace Ralmezo.OTS.Excel.Client.Forms;

public class CurrencyPricingForm : OtsBaseForm
{
    /// <summary>
    /// Maps each purifier name offered in the purifier dropdown to the labels of its numeric
    /// inputs, in the order they are rendered and sent. A purifier with an empty array, such as
    /// StandardPricePurifier, gets no inputs, so CapturePurifierVariables returns null for it;
    /// WDOPricePurifier gets one NumericUpDown.
    /// </summary>
    private static readonly Dictionary<string, string[]> PurifierMetadataRegistry = new()
    {
        { "StandardPricePurifier", [] },
        { "WDOPricePurifier", ["Forward Points (Casado)"] }
    };

    private readonly StrategyService _strategyService;
    private readonly CacheDataService _cacheService;
    private readonly DiagnosticManager _diag;

    /// <summary>
    /// Decoded pairs of the grid's legs, rebuilt by LoadActivePairsGrid; the duplicate-symbol,
    /// duplicate-pair and inverted-pair checks all run against this list.
    /// </summary>
    private readonly List<AddOrModifyCurrencyPricingPair> _activePairsList = [];
    /// <summary>
    /// Id of the loaded Currency Pricing instance; it stays Guid.Empty until an instance is found
    /// and is sent as is in every command.
    /// </summary>
    private Guid _strategyInstanceId = Guid.Empty;
    /// <summary>
    /// Leg of the selected row; Guid.Empty means no leg is being edited. Set by row selection and
    /// reset by grid reload, deselection and ClearForm; Modify and Delete refuse to run while it is
    /// empty.
    /// </summary>
    private Guid _strategyInstanceLegId = Guid.Empty;
    /// <summary>
    /// Inputs for the current purifier in registry label order, so index i holds purifier variable
    /// i.
    /// </summary>
    private readonly List<NumericUpDown> _dynamicNumericInputs = [];

    /// <summary>
    /// Order matters: services are resolved before any loader uses them, columns exist before rows
    /// are added, and the purifier dropdown is filled before a row selection can set it.
    /// </summary>
    public CurrencyPricingForm()
    {
        InitializeComponent();

        _strategyService = OtsContainer.GetRequiredService<StrategyService>();
        _cacheService = OtsContainer.GetRequiredService<CacheDataService>();
        _diag = OtsContainer.GetRequiredService<DiagnosticManager>();

        ConfigureListViewSchema();
        PopulateCurrencyDropdowns();
        PopulatePurifierDropdown();
        LoadVenuesAndActivePairs();
    }

    #region Screen Initialization & Shared Logic

    /// <summary>
    /// Subitem order is relied on elsewhere: index 0 leg id and 1 symbol id are zero-width, hidden
    /// columns, and the row-selection handler reads SubItems[6] (type) and SubItems[8] (ticker), so
    /// reordering columns needs those indexes updated too.
    /// </summary>
    private void ConfigureListViewSchema()
    {
        lstPricingPairs.Columns.Clear();
        lstPricingPairs.Columns.Add("StrategyInstanceLegId", 0);
        lstPricingPairs.Columns.Add("SymbolId", 0);
        lstPricingPairs.Columns.Add("Base", 90);
        lstPricingPairs.Columns.Add("Quote", 90);
        lstPricingPairs.Columns.Add("Purifier", 120);
        lstPricingPairs.Columns.Add("Variables", 140);
        lstPricingPairs.Columns.Add("Type", 90);
        lstPricingPairs.Columns.Add("Venue Pool", 120);
        lstPricingPairs.Columns.Add("Ticker", 140);
    }

    /// <summary>
    /// Both currency dropdowns share one item array, so base and quote offer the same choices.
    /// </summary>
    private void PopulateCurrencyDropdowns()
    {
        object[] items = DefaultConsts.DefaultCurrencies;
        cmbBaseCurrency.Items.AddRange(items);
        cmbQuoteCurrency.Items.AddRange(items);
    }

    /// <summary>
    /// Only registry keys are offered, so any purifier chosen here has a known input schema in
    /// RenderDynamicParameters.
    /// </summary>
    private void PopulatePurifierDropdown()
    {
        cmbPurifierType.Items.Clear();
        foreach (string key in PurifierMetadataRegistry.Keys)
            cmbPurifierType.Items.Add(key);
    }

    /// <summary>
    /// Reads the rendered inputs as boxed decimals in registry label order. It returns null, not an
    /// empty array, when the purifier has no inputs; with WDOPricePurifier and its input at 1.25
    /// the result is a one-element array holding 1.25m.
    /// </summary>
    private object[] CapturePurifierVariables()
    {
        int count = _dynamicNumericInputs.Count;
        if (count == 0)
            return null;

        object[] variables = new object[count];
        for (int i = 0; i < count; i++)
            variables[i] = _dynamicNumericInputs[i].Value;

        return variables;
    }

    /// <summary>
    /// DataSource is cleared before Items.Clear because WinForms refuses to modify Items while a
    /// data source is bound. Venue items are added directly and read later through their dynamic
    /// Value as a Guid. No venue is checked yet, so the UpdateAssetDropdowns call here leaves both
    /// asset dropdowns empty.
    /// </summary>
    private void LoadVenuesAndActivePairs()
    {
        var cachedVenues = _cacheService.GetCachedVenues();
        cmbVenue.DataSource = null;
        cmbVenue.Items.Clear();
        cmbVenue.DisplayMember = "Name";
        cmbVenue.ValueMember = "Value";

        foreach (var venue in cachedVenues)
            cmbVenue.Items.Add(venue);

        UpdateAssetDropdowns();
        LoadActivePairsGrid();
    }

    #endregion

    #region Dynamic Panel UI Builder System

    /// <summary>
    /// Rebuilds the inputs for the selected purifier. The panel and _dynamicNumericInputs are
    /// cleared together so indexes stay aligned, then a label and an input are added per schema
    /// label; with no selection, or a name missing from the registry, the panel ends empty. Layout
    /// is suspended so the panel lays out once at the end.
    /// </summary>
    private void RenderDynamicParameters()
    {
        pnlDynamicParameters.SuspendLayout();
        pnlDynamicParameters.Controls.Clear();
        _dynamicNumericInputs.Clear();

        string selectedPurifier = cmbPurifierType.SelectedItem?.ToString();
        if (selectedPurifier != null && PurifierMetadataRegistry.TryGetValue(selectedPurifier, out var schemaVars))
        {
            foreach (string variableLabel in schemaVars)
            {
                var lbl = new Label
                {
                    Text = variableLabel + ":",
                    AutoSize = true,
                    Margin = new Padding(0, 5, 0, 0)
                };

                // Values outside ±99999.9999 make the Value setter throw, which matters when the
                // row-selection handler loads a stored variable; values show four decimals.
                var numInput = new NumericUpDown
                {
                    Minimum = -99999.9999m,
                    Maximum = 99999.9999m,
                    DecimalPlaces = 4,
                    Increment = 0.01m,
                    Value = 0m,
                    Width = 100
                };

                // Editing a value re-runs validation so button states follow the input.
                numInput.ValueChanged += (s, e) => ValidateFormInputs();

                pnlDynamicParameters.Controls.Add(lbl);
                pnlDynamicParameters.Controls.Add(numInput);
                _dynamicNumericInputs.Add(numInput);
            }
        }

        pnlDynamicParameters.ResumeLayout(true);
    }

    #endregion

    #region ListView Comprehension & Parser Projections

    /// <summary>
    /// Rebuilds the grid and _activePairsList from the cache. Only the first instance whose
    /// PluginName is "Currency Pricing" is used; with none, or with null Legs, the grid stays empty
    /// and the early return still reaches the finally that ends the update. Legs with a null Pair
    /// are skipped.
    /// </summary>
    private void LoadActivePairsGrid()
    {
        try
        {
            lstPricingPairs.BeginUpdate();
            lstPricingPairs.Items.Clear();
            _activePairsList.Clear();

            var cachedInstances = _cacheService.GetAllStrategyInstances();

            StrategyInstanceDto currentInstance = null;
            foreach (var instance in cachedInstances)
            {
                if (instance.PluginName == "Currency Pricing")
                {
                    currentInstance = instance;
                    break;
                }
            }

            if (currentInstance == null || currentInstance.Legs == null)
                return;

            _strategyInstanceId = currentInstance.Id;
            // Clearing the rows drops any selection, so editing mode is reset with them.
            _strategyInstanceLegId = Guid.Empty;

            foreach (var leg in currentInstance.Legs)
            {
                if (leg.Pair == null)
                    continue;

                // Each leg is parsed in its own try, so one bad leg is logged and skipped without
                // losing the others.
                try
                {
                    var addOrModifyPair = UnpackLegMetadata(leg);
                    // The pair is recorded before its row is built, so a leg whose row fails below
                    // still counts in the duplicate checks but has no row.
                    _activePairsList.Add(addOrModifyPair);

                    string venuePoolNames = string.Join(", ", leg.VenuePoolIds.Select(id => _cacheService.GetVenueName(id)).ToArray());
                    // Symbol type comes from the first venue pool only; an empty VenuePoolIds
                    // makes this index throw and the leg is logged as failed.
                    SymbolDetailsDto detailDto = _cacheService.GetSymbolDetails(leg.VenuePoolIds[0], leg.SymbolId);
                    string resolvedTicker = _cacheService.GetSymbolTicker(leg.SymbolId) ?? "N/A";

                    var item = new ListViewItem(leg.Id.ToString());
                    item.SubItems.Add(leg.SymbolId.ToString());
                    item.SubItems.Add(addOrModifyPair.BaseCurrency);
                    item.SubItems.Add(addOrModifyPair.QuoteCurrency);
                    item.SubItems.Add(addOrModifyPair.PurifierType.ToString());
                    // Variables are shown comma-joined; null shows as an empty cell.
                    item.SubItems.Add(string.Join(", ", addOrModifyPair.PurifierVariables ?? []));
                    item.SubItems.Add(detailDto.SymbolType.ToString());
                    item.SubItems.Add(venuePoolNames);
                    item.SubItems.Add(resolvedTicker);
                    // The Tag carries the decoded pair so row selection can restore the inputs
                    // without re-parsing.
                    item.Tag = addOrModifyPair;

                    lstPricingPairs.Items.Add(item);
                }
                catch (Exception ex)
                {
                    _diag.Log("ERROR", $"Failed to parse leg metadata token for leg '{leg.Name}': {ex.Message}");
                }
            }
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Critical exception during active pairs grid synchronization: {ex.Message}", ex);
        }
        finally
        {
            lstPricingPairs.EndUpdate();
        }
    }

    /// <summary>
    /// Copies the selected row into the inputs and enters editing mode; with no row selected it
    /// leaves editing mode and re-validates. The ListView is single-select, so only one or zero
    /// rows reach here.
    /// </summary>
    private void LstPricingPairs_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (lstPricingPairs.SelectedItems.Count == 1)
        {
            try
            {
                var selectedItem = lstPricingPairs.SelectedItems[0];
                if (selectedItem.Tag is AddOrModifyCurrencyPricingPair pair)
                {
                    // Set first so ValidateFormInputs, triggered by the combo changes below,
                    // already excludes this leg from its duplicate checks.
                    _strategyInstanceLegId = pair.StrategyInstanceLegId ?? Guid.Empty;
                    cmbBaseCurrency.SelectedItem = pair.BaseCurrency;
                    cmbQuoteCurrency.SelectedItem = pair.QuoteCurrency;
                    // A purifier change fires CmbPurifierType_SelectedIndexChanged, which
                    // re-renders the inputs synchronously; this must come before the variables are
                    // copied below so _dynamicNumericInputs matches the pair's purifier.
                    cmbPurifierType.SelectedItem = pair.PurifierType;

                    // Changing a venue's check state queues a deferred dropdown rebuild through
                    // the ItemCheck handler; those rebuilds keep the contract or ticker chosen
                    // further down when it is still offered.
                    for (int i = 0; i < cmbVenue.Items.Count; i++)
                    {
                        cmbVenue.SetItemChecked(i, false);
                    }

                    if (pair.VenuePoolId != null)
                    {
                        var venueIdSet = new HashSet<Guid>(pair.VenuePoolId);
                        for (int i = 0; i < cmbVenue.Items.Count; i++)
                        {
                            dynamic item = cmbVenue.Items[i];
                            if (venueIdSet.Contains(item.Value))
                            {
                                cmbVenue.SetItemChecked(i, true);
                            }
                        }
                    }

                    if (pair.PurifierVariables != null)
                    {
                        int itemsCount = _dynamicNumericInputs.Count;
                        // Only as many variables as there are inputs are copied; three stored
                        // values with one input fill just the first.
                        int limit = Math.Min(pair.PurifierVariables.Length, itemsCount);
                        for (int i = 0; i < limit; i++)
                        {
                            // Decoded values may be decimal, double or other objects; others are
                            // parsed from their text with decimal.TryParse and skipped on failure,
                            // so a boolean leaves its input unchanged. A value out of the input's
                            // range throws and is logged by the catch below.
                            object rawVal = pair.PurifierVariables[i];
                            if (rawVal is decimal dec)
                                _dynamicNumericInputs[i].Value = dec;
                            else if (rawVal is double dbl)
                                _dynamicNumericInputs[i].Value = (decimal)dbl;
                            else if (rawVal != null && decimal.TryParse(rawVal.ToString(), out var tempParsed))
                                _dynamicNumericInputs[i].Value = tempParsed;
                        }
                    }

                    // Indexes match the Type and Ticker columns defined in
                    // ConfigureListViewSchema.
                    string gridAssetType = selectedItem.SubItems[6].Text;
                    string storedTicker = selectedItem.SubItems[8].Text;

                    if (Enum.TryParse<SymbolType>(gridAssetType, true, out var parsedSymbolType))
                    {
                        // Rebuilds the lists from the venues now checked, so the lookups below
                        // search the pair's own venue choices.
                        UpdateAssetDropdowns();

                        // Futures are located by the symbol's BaseAsset, falling back to the
                        // stored ticker text when BaseAsset is blank; the ticker is cleared first
                        // so only the contract ends selected.
                        if (parsedSymbolType == SymbolType.Future)
                        {
                            // With no venue pool the details lookup uses Guid.Empty.
                            Guid firstVenueId = pair.VenuePoolId != null && pair.VenuePoolId.Count > 0 ? pair.VenuePoolId[0] : Guid.Empty;
                            SymbolDetailsDto details = _cacheService.GetSymbolDetails(firstVenueId, pair.SymbolId);

                            string contractKey = !string.IsNullOrWhiteSpace(details.BaseAsset) ? details.BaseAsset : storedTicker;

                            int contractIdx = cmbContract.FindStringExact(contractKey);
                            cmbTicker.SelectedIndex = -1;
                            if (contractIdx != -1)
                            {
                                cmbContract.SelectedIndex = contractIdx;
                            }
                        }
                        else
                        {
                            // Other types select the stored ticker only when the rebuilt list
                            // offers it; otherwise both asset dropdowns keep their rebuilt state.
                            if (parsedSymbolType != SymbolType.Future && cmbTicker.Items.Contains(storedTicker))
                            {
                                cmbTicker.SelectedIndex = cmbTicker.Items.IndexOf(storedTicker);
                                cmbContract.SelectedIndex = -1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _diag.Log("ERROR", $"Failure mapping list selection variables into workspace controls: {ex.Message}", ex);
            }
            finally
            {
                // Runs whether or not mapping succeeded, so buttons reflect whatever inputs were
                // loaded.
                ValidateFormInputs();
            }
        }
        else
        {
            // Deselection keeps the inputs as they are but drops editing mode.
            _strategyInstanceLegId = Guid.Empty;
            UpdateAssetDropdowns();
            ValidateFormInputs();
        }
    }

    /// <summary>
    /// A new purifier means a new set of inputs; validation follows so button states reflect the
    /// change.
    /// </summary>
    private void CmbPurifierType_SelectedIndexChanged(object sender, EventArgs e)
    {
        RenderDynamicParameters();
        ValidateFormInputs();
    }

    /// <summary>
    /// Contract and ticker are mutually exclusive: choosing one clears the other, matching the
    /// exactly-one rule in ValidateFormInputs. Clearing to -1 does not cascade, since each handler
    /// acts only on a real selection.
    /// </summary>
    private void CmbContract_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cmbContract.SelectedIndex != -1)
        {
            cmbTicker.SelectedIndex = -1;
        }
    }

    private void CmbTicker_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cmbTicker.SelectedIndex != -1)
        {
            cmbContract.SelectedIndex = -1;
        }
    }

    /// <summary>
    /// Decodes a leg into the pair DTO. Id, symbol and a copy of the venue pool list come from the
    /// leg; currencies, purifier and variables come from the JSON values in leg.Pair, with absent
    /// keys left unset. A present key whose value is neither a JSON string nor null makes GetString
    /// throw, which the caller logs for that leg.
    /// </summary>
    private static AddOrModifyCurrencyPricingPair UnpackLegMetadata(StrategyInstanceLegDto leg)
    {
        var addOrModifyPair = new AddOrModifyCurrencyPricingPair
        {
            StrategyInstanceLegId = leg.Id,
            SymbolId = leg.SymbolId,
            VenuePoolId = leg.VenuePoolIds != null ? leg.VenuePoolIds.ToList() : new List<Guid>()
        };

        var pairDict = leg.Pair;
        if (pairDict == null)
            return addOrModifyPair;

        if (pairDict.TryGetValue("BaseCurrency", out JsonElement bElem))
            addOrModifyPair.BaseCurrency = bElem.GetString() ?? string.Empty;

        if (pairDict.TryGetValue("QuoteCurrency", out JsonElement qElem))
            addOrModifyPair.QuoteCurrency = qElem.GetString() ?? string.Empty;

        if (pairDict.TryGetValue("PurifierType", out JsonElement pElem))
            addOrModifyPair.PurifierType = pElem.GetString() ?? string.Empty;

        // Variables arrive either as a JSON array or as a string holding a JSON array; any other
        // kind leaves PurifierVariables unset.
        if (pairDict.TryGetValue("PurifierVariables", out JsonElement vElem))
        {
            if (vElem.ValueKind == JsonValueKind.Array)
            {
                var varList = new List<object>();
                foreach (var item in vElem.EnumerateArray())
                {
                    // Numbers become decimal when they fit, otherwise double, the two numeric
                    // types the row-selection handler accepts directly: 0.5 becomes 0.5m, while
                    // 1e300 exceeds decimal and becomes a double. Other kinds are kept as their
                    // raw text.
                    object val = item.ValueKind switch
                    {
                        JsonValueKind.Number => item.TryGetDecimal(out decimal dec) ? dec : item.GetDouble(),
                        JsonValueKind.String => item.GetString(),
                        JsonValueKind.True or JsonValueKind.False => item.GetBoolean(),
                        _ => item.ToString()
                    };
                    if (val != null)
                        varList.Add(val);
                }
                addOrModifyPair.PurifierVariables = varList.ToArray();
            }
            else if (vElem.ValueKind == JsonValueKind.String)
            {
                // For the string form, "[0.5, 2]" yields [0.5m, 2m]. TryGetDecimal throws on a
                // non-number element and Parse throws on malformed JSON; the empty catch then
                // leaves PurifierVariables unset.
                string rawStr = vElem.GetString() ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(rawStr))
                {
                    try
                    {
                        using var docNested = JsonDocument.Parse(rawStr);
                        if (docNested.RootElement.ValueKind == JsonValueKind.Array)
                        {
                            var varList = new List<object>();
                            foreach (var nestedItem in docNested.RootElement.EnumerateArray())
                            {
                                if (nestedItem.TryGetDecimal(out decimal d))
                                    varList.Add(d);
                            }
                            addOrModifyPair.PurifierVariables = varList.ToArray();
                        }
                    }
                    catch { }
                }
            }
        }

        return addOrModifyPair;
    }

    #endregion

    #region Button Command Handlers (A/M/D/C)

    /// <summary>
    /// Checks in order that the symbol resolves, that no leg already uses it and that currencies
    /// and purifier are chosen, stopping at the first failure with a status message. A contract
    /// takes precedence over a ticker when resolving the symbol. Being async void, the whole body
    /// including the awaits sits in the try, so failures end in the status label.
    /// </summary>
    private async void BtnAddPair_Click(object sender, EventArgs e)
    {
        try
        {
            Guid targetSymbolId = Guid.Empty;
            string selectedContract = cmbContract.SelectedValue?.ToString();
            string selectedTicker = cmbTicker.SelectedValue?.ToString();

            if (!string.IsNullOrWhiteSpace(selectedContract))
            {
                targetSymbolId = _cacheService.GetSymbolIdByContract(selectedContract);
            }
            else if (!string.IsNullOrWhiteSpace(selectedTicker))
            {
                targetSymbolId = _cacheService.GetSymbolId(selectedTicker);
            }

            if (targetSymbolId == Guid.Empty)
            {
                UpdateStatusFeedback("Validation Error: Unable to resolve instrument symbol key identifier.", Color.DarkRed);
                return;
            }

            // Unlike Modify, no leg is excluded: any existing leg with this symbol blocks the add.
            int activeCount = _activePairsList.Count;
            for (int i = 0; i < activeCount; i++)
            {
                if (_activePairsList[i].SymbolId == targetSymbolId)
                {
                    UpdateStatusFeedback("Risk Guard Exception: This instrument asset is already mapped in a pricing leg.", Color.DarkRed);
                    return;
                }
            }

            if (cmbBaseCurrency.SelectedItem == null || cmbQuoteCurrency.SelectedItem == null ||
                cmbPurifierType.SelectedItem == null)
            {
                UpdateStatusFeedback("Validation Error: Active token selections cannot contain empty metrics.", Color.DarkRed);
                return;
            }

            object[] collectedVars = CapturePurifierVariables();
            // The checked venues, not the highlighted one, form the venue pool; each item's Value
            // is cast to Guid.
            var checkedVenueIds = cmbVenue.CheckedItems.Cast<dynamic>().Select(v => (Guid)v.Value).ToArray();
            string baseCurrency = cmbBaseCurrency.SelectedItem.ToString() ?? string.Empty;
            string quoteCurrency = cmbQuoteCurrency.SelectedItem.ToString() ?? string.Empty;

            // Contract and Ticker come from the dropdown text, trimmed and upper-cased, so " abc "
            // becomes "ABC"; an unselected dropdown's empty text is sent as null. The null leg id
            // marks this as an add.
            var dtoData = new AddOrModifyCurrencyPricingPair
            {
                StrategyInstanceLegId = null,
                SymbolId = targetSymbolId,
                BaseCurrency = baseCurrency,
                QuoteCurrency = quoteCurrency,
                PurifierType = cmbPurifierType.SelectedItem.ToString() ?? string.Empty,
                PurifierVariables = collectedVars,
                VenuePoolId = [.. checkedVenueIds],
                Contract = string.IsNullOrWhiteSpace(cmbContract.Text) ? null : cmbContract.Text.Trim().ToUpperInvariant(),
                Ticker = string.IsNullOrWhiteSpace(cmbTicker.Text) ? null : cmbTicker.Text.Trim().ToUpperInvariant()
            };

            // If no Currency Pricing instance was loaded, _strategyInstanceId is still Guid.Empty
            // and is sent unchanged.
            var command = new AddOrModifyCurrencyPricingPairCommand(CreateMeta(), _strategyInstanceId, dtoData);
            var result = await _strategyService.AddCurrencyPricingPairAsync(command);

            // Success needs both IsSuccess and a non-empty instance id. The cache reload is
            // awaited before the grid is rebuilt from it, and ClearForm runs last to leave editing
            // mode.
            if (result.IsSuccess && result.StrategyInstanceId != Guid.Empty)
            {
                string successMsg = $"Pricing layout adjustment [{baseCurrency}/{quoteCurrency}] processed successfully. StrategyInstanceId: {result.StrategyInstanceId}";
                _diag.Log("INFO", successMsg);
                UpdateStatusFeedback(successMsg, Color.Navy);

                await _cacheService.ReloadStrategyInstance();
                LoadActivePairsGrid();
                ClearForm();
            }
            else
            {
                // Rejections are logged at INFO; only thrown exceptions reach the ERROR log below.
                string failureReason = $"Pricing layout adjustment [{baseCurrency}/{quoteCurrency}] was rejected. Reason: {string.Join(", ", result.Errors)}";
                _diag.Log("INFO", failureReason);
                UpdateStatusFeedback(failureReason, Color.Red);
            }
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Direct pipeline dispatch execution failed on AddPair: {ex.Message}", ex);
            UpdateStatusFeedback($"Execution Crash: {ex.Message}", Color.Red);
        }
    }

    /// <summary>
    /// Same flow as Add, but it needs a selected row and a non-empty _strategyInstanceLegId, sends
    /// that leg id in the DTO and calls ModifyCurrencyPricingPairAsync.
    /// </summary>
    private async void BtnModifyPair_Click(object sender, EventArgs e)
    {
        if (lstPricingPairs.SelectedItems.Count == 0 ||
            _strategyInstanceLegId == Guid.Empty)
        {
            UpdateStatusFeedback("Operation Refused: Please select an active pricing leg reference row.", Color.DarkRed);
            return;
        }

        try
        {
            Guid targetSymbolId = Guid.Empty;
            string selectedContract = cmbContract.SelectedValue?.ToString();
            string selectedTicker = cmbTicker.SelectedValue?.ToString();

            if (!string.IsNullOrWhiteSpace(selectedContract))
            {
                targetSymbolId = _cacheService.GetSymbolIdByContract(selectedContract);
            }
            else if (!string.IsNullOrWhiteSpace(selectedTicker))
            {
                targetSymbolId = _cacheService.GetSymbolId(selectedTicker);
            }

            if (targetSymbolId == Guid.Empty)
            {
                UpdateStatusFeedback("Validation Error: Unable to resolve instrument symbol key identifier.", Color.DarkRed);
                return;
            }

            int activeCount = _activePairsList.Count;
            for (int i = 0; i < activeCount; i++)
            {
                var existing = _activePairsList[i];
                // The edited leg is excluded so it may keep its own symbol, while any other leg
                // with the target symbol blocks the change.
                if (existing.StrategyInstanceLegId != _strategyInstanceLegId && existing.SymbolId == targetSymbolId)
                {
                    UpdateStatusFeedback("Risk Guard Exception: This instrument asset is already mapped in another pricing leg.", Color.DarkRed);
                    return;
                }
            }

            if (cmbBaseCurrency.SelectedItem == null || cmbQuoteCurrency.SelectedItem == null ||
                cmbPurifierType.SelectedItem == null)
            {
                UpdateStatusFeedback("Validation Error: Active token selections cannot contain empty metrics.", Color.DarkRed);
                return;
            }

            object[] collectedVars = CapturePurifierVariables();
            var checkedVenueIds = cmbVenue.CheckedItems.Cast<dynamic>().Select(v => (Guid)v.Value).ToArray();
            string baseCurrency = cmbBaseCurrency.SelectedItem.ToString() ?? string.Empty;
            string quoteCurrency = cmbQuoteCurrency.SelectedItem.ToString() ?? string.Empty;

            var dtoData = new AddOrModifyCurrencyPricingPair
            {
                StrategyInstanceLegId = _strategyInstanceLegId,
                SymbolId = targetSymbolId,
                BaseCurrency = baseCurrency,
                QuoteCurrency = quoteCurrency,
                PurifierType = cmbPurifierType.SelectedItem.ToString() ?? string.Empty,
                PurifierVariables = collectedVars,
                VenuePoolId = [.. checkedVenueIds],
                Contract = string.IsNullOrWhiteSpace(cmbContract.Text) ? null : cmbContract.Text.Trim().ToUpperInvariant(),
                Ticker = string.IsNullOrWhiteSpace(cmbTicker.Text) ? null : cmbTicker.Text.Trim().ToUpperInvariant()
            };

            var command = new AddOrModifyCurrencyPricingPairCommand(CreateMeta(), _strategyInstanceId, dtoData);
            var result = await _strategyService.ModifyCurrencyPricingPairAsync(command);

            if (result.IsSuccess && result.StrategyInstanceId != Guid.Empty)
            {
                string successMsg = $"Pricing layout modification [{baseCurrency}/{quoteCurrency}] processed successfully. StrategyInstanceId: {result.StrategyInstanceId}";
                _diag.Log("INFO", successMsg);
                UpdateStatusFeedback(successMsg, Color.Navy);

                await _cacheService.ReloadStrategyInstance();
                LoadActivePairsGrid();
                ClearForm();
            }
            else
            {
                string failureReason = $"Pricing layout modification [{baseCurrency}/{quoteCurrency}] was rejected. Reason: {string.Join(", ", result.Errors)}";
                _diag.Log("INFO", failureReason);
                UpdateStatusFeedback(failureReason, Color.Red);
            }
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Direct pipeline dispatch execution failed on ModifyPair: {ex.Message}", ex);
            UpdateStatusFeedback($"Execution Crash: {ex.Message}", Color.Red);
        }
    }

    /// <summary>
    /// Returns silently when no row is selected or editing mode is off. The selected row's Tag
    /// supplies the currencies for the prompt and DTO, with "N/A" when null, while the leg id comes
    /// from _strategyInstanceLegId, which row selection set from the same pair. Nothing is sent
    /// unless the user answers Yes.
    /// </summary>
    private async void BtnDeletePair_Click(object sender, EventArgs e)
    {
        if (lstPricingPairs.SelectedItems.Count == 0 || _strategyInstanceLegId == Guid.Empty)
            return;

        try
        {
            var selectedTag = lstPricingPairs.SelectedItems[0].Tag as AddOrModifyCurrencyPricingPair;
            if (selectedTag == null)
                return;

            string baseCurrency = selectedTag.BaseCurrency ?? "N/A";
            string quoteCurrency = selectedTag.QuoteCurrency ?? "N/A";

            if (OtsMessageBox.Show($"Confirm administrative deactivation sequence for pricing lane: {baseCurrency}/{quoteCurrency}?", "Kill-Switch Circuit Alert",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                var deleteDto = new DeleteCurrencyPricingPair
                {
                    StrategyInstanceLegId = _strategyInstanceLegId,
                    BaseCurrency = baseCurrency,
                    QuoteCurrency = quoteCurrency,
                };

                var command = new DeleteCurrencyPricingPairCommand(
                CreateMeta(),
                _strategyInstanceId,
                deleteDto);
                    

                var result = await _strategyService.DeleteCurrencyPricingPairAsync(command);

                // Same success rule and refresh order as Add; a success is logged at WARN.
                if (result.IsSuccess && result.StrategyInstanceId != Guid.Empty)
                {
                    string successMsg = $"Pricing lane [{baseCurrency}/{quoteCurrency}] successfully removed from engine configuration.";
                    _diag.Log("WARN", successMsg);
                    UpdateStatusFeedback(successMsg, Color.DarkGreen);

                    await _cacheService.ReloadStrategyInstance();
                    LoadActivePairsGrid();
                    ClearForm();
                }
                else
                {
                    string failureReason = $"Pricing lane removal [{baseCurrency}/{quoteCurrency}] was rejected. Reason: {string.Join(", ", result.Errors)}";
                    _diag.Log("INFO", failureReason);
                    UpdateStatusFeedback(failureReason, Color.Red);
                }
            }
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Direct pipeline teardown dispatch failed on DeletePair: {ex.Message}", ex);
            UpdateStatusFeedback($"Execution Crash: {ex.Message}", Color.Red);
        }
    }

    /// <summary>
    /// ClearForm runs before deselecting, so the deselection's own SelectedIndexChanged pass
    /// rebuilds the dropdowns and re-validates the cleared inputs; the status set last overwrites
    /// whatever validation wrote.
    /// </summary>
    private void BtnClearPair_Click(object sender, EventArgs e)
    {
        try
        {
            ClearForm();
            if (lstPricingPairs.SelectedItems.Count > 0)
            {
                lstPricingPairs.SelectedItems.Clear();
            }
            UpdateStatusFeedback("Input fields cleared. Ready for new configuration.", Color.Gray);
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Failed to execute visual state clearing routing sequence: {ex.Message}", ex);
            UpdateStatusFeedback($"Execution Crash: {ex.Message}", Color.Red);
        }
    }

    #endregion

    #region Input Guards & UI State Manager

    /// <summary>
    /// Shared handler for base currency, quote currency and venue selection changes.
    /// </summary>
    private void OnInputsChanged(object sender, EventArgs e)
    {
        ValidateFormInputs();
    }

    /// <summary>
    /// Fills the contract and ticker dropdowns from the checked venues' symbols: futures contribute
    /// their BaseAsset, FX spot, crypto spot and equity symbols contribute their name, and other
    /// types are ignored. A venue seeds both lists whenever both are empty, as for the first
    /// checked venue; otherwise it narrows them by case-insensitive intersection, so contracts
    /// {AAA, BBB} then {aaa} leave {AAA}. Data sources are assigned only at the end, so an
    /// exception leaves both dropdowns unchanged and is only logged.
    /// </summary>
    private void UpdateAssetDropdowns()
    {
        try
        {
            var filteredContracts = new List<string>();
            var filteredTickers = new List<string>();

            foreach (var item in cmbVenue.CheckedItems)
            {
                dynamic selectedItem = item;
                Guid venueId = selectedItem.Value;

                List<ComboDto> symbolsInVenue = _cacheService.GetCachedSymbolsByVenue(venueId);

                var venueContracts = new List<string>();
                var venueSpots = new List<string>();

                for (int i = 0, listCount = symbolsInVenue.Count; i < listCount; i++)
                {
                    var sym = symbolsInVenue[i];
                    Guid symId = sym.Value;

                    SymbolDetailsDto symbolDetails = _cacheService.GetSymbolDetails(venueId, symId);

                    if (symbolDetails.SymbolType == SymbolType.Future &&
                    !string.IsNullOrEmpty(symbolDetails.BaseAsset))
                    {
                        venueContracts.Add(symbolDetails.BaseAsset);
                    }
                    else if ((symbolDetails.SymbolType == SymbolType.FXSpot ||
                    symbolDetails.SymbolType == SymbolType.CryptoSpot ||
                    symbolDetails.SymbolType == SymbolType.Equity) &&
                    !string.IsNullOrEmpty(sym.Name))
                    {
                        venueSpots.Add(sym.Name);
                    }
                }

                if (filteredContracts.Count == 0 && filteredTickers.Count == 0)
                {
                    filteredContracts = venueContracts.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                    filteredTickers = venueSpots.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                }
                else
                {
                    filteredContracts = filteredContracts.Intersect(venueContracts, StringComparer.OrdinalIgnoreCase).ToList();
                    filteredTickers = filteredTickers.Intersect(venueSpots, StringComparer.OrdinalIgnoreCase).ToList();
                }
            }

            // With no venue checked both dropdowns are bound to empty arrays.
            cmbContract.DataSource = filteredContracts.OrderBy(c => c).ToArray();
            cmbTicker.DataSource = filteredTickers.OrderBy(s => s).ToArray();
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Failed to update asset dropdown collection data sources: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Sets the status line and the three action buttons from the current inputs. Outside editing
    /// mode only Add can be enabled; with one row selected only Modify and Delete can. Incomplete
    /// inputs still leave that mode's buttons enabled, with a waiting message, while an
    /// unauthenticated session or a rejected combination disables all three. Exceptions are only
    /// logged.
    /// </summary>
    private void ValidateFormInputs()
    {
        try
        {
            if (!AuthService.IsAuthenticated)
            {
                UpdateStatusFeedback("Authentication layer missing. Operations disabled.", Color.DarkRed);
                SetButtonsState(false, false, false);
                return;
            }

            // userAllowed is true when at least one venue is checked.
            bool userAllowed = cmbVenue.CheckedItems.Count > 0;
            // Exclusive or: exactly one of contract or ticker must be selected; both or neither
            // fails.
            bool targetInstrumentSelected = (cmbContract.SelectedIndex != -1) ^ (cmbTicker.SelectedIndex != -1);
            bool editingMode = lstPricingPairs.SelectedItems.Count == 1;

            bool hasRequiredTypedValues =
                userAllowed &&
                targetInstrumentSelected &&
                cmbBaseCurrency.SelectedIndex != -1 &&
                cmbQuoteCurrency.SelectedIndex != -1 &&
                cmbPurifierType.SelectedIndex != -1;

            if (!hasRequiredTypedValues)
            {
                UpdateStatusFeedback("Awaiting complete operational parameter definitions.", Color.Gray);
                SetButtonsState(!editingMode, editingMode, editingMode);
                return;
            }

            if (cmbBaseCurrency.SelectedItem == null || cmbQuoteCurrency.SelectedItem == null)
                return;

            string proposedBase = cmbBaseCurrency.SelectedItem.ToString() ?? string.Empty;
            string proposedQuote = cmbQuoteCurrency.SelectedItem.ToString() ?? string.Empty;

            // Equal base and quote is rejected only when adding; an edited leg is not held to it.
            if (!editingMode && proposedBase == proposedQuote)
            {
                UpdateStatusFeedback("Validation Rejection: Base currency cannot be identical to Quote currency.", Color.DarkRed);
                SetButtonsState(false, false, false);
                return;
            }

            // Ordinal, case-sensitive comparisons against every other leg, skipping the edited
            // one: with USD/BRL listed, proposing USD/BRL is a duplicate and BRL/USD an inversion,
            // and either disables all buttons.
            int totalPairsCount = _activePairsList.Count;
            for (int i = 0; i < totalPairsCount; i++)
            {
                var activePair = _activePairsList[i];

                if (_strategyInstanceLegId != Guid.Empty && activePair.StrategyInstanceLegId == _strategyInstanceLegId)
                    continue;

                if (activePair.BaseCurrency == proposedBase && activePair.QuoteCurrency == proposedQuote)
                {
                    UpdateStatusFeedback($"Validation Rejection: Pricing pair {proposedBase}/{proposedQuote} already registered in cache.", Color.DarkRed);
                    SetButtonsState(false, false, false);
                    return;
                }

                if (activePair.BaseCurrency == proposedQuote && activePair.QuoteCurrency == proposedBase)
                {
                    UpdateStatusFeedback($"Risk Guard Alert: Inverted pricing path {proposedQuote}/{proposedBase} detected. Inversion denied.", Color.DarkRed);
                    SetButtonsState(false, false, false);
                    return;
                }
            }

            UpdateStatusFeedback("Input verification complete. Configuration cleared for pipeline transmission.", Color.DarkGreen);
            SetButtonsState(!editingMode, editingMode, editingMode);
        }
        catch (Exception ex)
        {
            _diag.Log("ERROR", $"Form input parameters boundary crossvalidation exception: {ex.Message}", ex);
        }
    }

    private void UpdateStatusFeedback(string txt, Color textColor)
    {
        lblStatus.Text = txt;
        lblStatus.ForeColor = textColor;
    }

    /// <summary>
    /// Returns the inputs to add mode. Clearing the purifier re-renders an empty input panel
    /// through its handler, and unchecking a checked venue queues the deferred dropdown rebuild;
    /// the validation these changes trigger may reset the buttons set at the top. The list
    /// selection is left as it is; BtnClearPair_Click clears it.
    /// </summary>
    private void ClearForm()
    {
        btnAddPair.Enabled = true;
        btnModifyPair.Enabled = false;
        btnDeletePair.Enabled = false;

        cmbBaseCurrency.SelectedIndex = -1;
        cmbQuoteCurrency.SelectedIndex = -1;
        cmbPurifierType.SelectedIndex = -1;

        int count = cmbVenue.Items.Count;
        for (int i = 0; i < count; i++)
            cmbVenue.SetItemChecked(i, false);
        cmbVenue.ClearSelected();

        cmbContract.SelectedIndex = -1;
        cmbTicker.SelectedIndex = -1;
        _strategyInstanceLegId = Guid.Empty;
    }

    private void SetButtonsState(bool addEnabled, bool modifyEnabled, bool deleteEnabled)
    {
        btnAddPair.Enabled = addEnabled;
        btnModifyPair.Enabled = modifyEnabled;
        btnDeletePair.Enabled = deleteEnabled;
    }

    /// <summary>
    /// Each command gets fresh metadata: the fixed version string, a new correlation id from
    /// CorrelationHelper and the current UTC time.
    /// </summary>
    private static ContractMetadata CreateMeta()
        => new("1.0", CorrelationHelper.GetNew(), DateTime.UtcNow);

    #endregion

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components;
    private ListView lstPricingPairs;
    private ComboBox cmbBaseCurrency;
    private ComboBox cmbQuoteCurrency;
    private ComboBox cmbPurifierType;
    private FlowLayoutPanel pnlDynamicParameters;
    /// <summary>
    /// Despite its prefix this is a CheckedListBox; its checked items, not its selection, form the
    /// venue pool.
    /// </summary>
    private CheckedListBox cmbVenue;
    private ComboBox cmbContract;
    private ComboBox cmbTicker;
    private Button btnAddPair;
    private Button btnModifyPair;
    private Button btnDeletePair;
    private Button btnClearPair;
    private Label lblActivePairs;
    private Label lblBaseCurrency;
    private Label lblQuoteCurrency;
    private Label lblPurifierType;
    private Label lblVenue;
    private Label lblContract;
    private Label lblSymbol;
    private Label lblStatus;
    private Label labelRemarks;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and wires the controls. Base, quote and venue selection changes go to
    /// OnInputsChanged, the purifier to its re-render handler, contract and ticker to their
    /// mutual-exclusion handlers, and row selection to the form-loading handler. The ListView is
    /// single-select and the combos are drop-down lists, so selections come from their item lists.
    /// </summary>
    private void InitializeComponent()
    {
        lstPricingPairs = new ListView();
        cmbBaseCurrency = new ComboBox();
        cmbQuoteCurrency = new ComboBox();
        cmbPurifierType = new ComboBox();
        pnlDynamicParameters = new FlowLayoutPanel();
        cmbVenue = new CheckedListBox();
        cmbContract = new ComboBox();
        cmbTicker = new ComboBox();
        btnAddPair = new Button();
        btnModifyPair = new Button();
        btnDeletePair = new Button();
        btnClearPair = new Button();
        lblActivePairs = new Label();
        lblBaseCurrency = new Label();
        lblQuoteCurrency = new Label();
        lblPurifierType = new Label();
        lblVenue = new Label();
        lblContract = new Label();
        lblSymbol = new Label();
        labelRemarks = new Label();
        lblStatus = new Label();
        SuspendLayout();

        lstPricingPairs.FullRowSelect = true;
        lstPricingPairs.Location = new Point(15, 40);
        lstPricingPairs.MultiSelect = false;
        lstPricingPairs.Name = "lstPricingPairs";
        lstPricingPairs.Size = new Size(805, 90);
        lstPricingPairs.TabIndex = 0;
        lstPricingPairs.UseCompatibleStateImageBehavior = false;
        lstPricingPairs.View = View.Details;
        lstPricingPairs.SelectedIndexChanged += LstPricingPairs_SelectedIndexChanged;

        cmbBaseCurrency.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbBaseCurrency.Location = new Point(15, 170);
        cmbBaseCurrency.Name = "cmbBaseCurrency";
        cmbBaseCurrency.Size = new Size(120, 23);
        cmbBaseCurrency.TabIndex = 1;
        cmbBaseCurrency.SelectedIndexChanged += OnInputsChanged;

        cmbQuoteCurrency.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbQuoteCurrency.Location = new Point(15, 241);
        cmbQuoteCurrency.Name = "cmbQuoteCurrency";
        cmbQuoteCurrency.Size = new Size(120, 23);
        cmbQuoteCurrency.TabIndex = 2;
        cmbQuoteCurrency.SelectedIndexChanged += OnInputsChanged;

        cmbPurifierType.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbPurifierType.Location = new Point(415, 170);
        cmbPurifierType.Name = "cmbPurifierType";
        cmbPurifierType.Size = new Size(145, 23);
        cmbPurifierType.TabIndex = 6;
        cmbPurifierType.SelectedIndexChanged += CmbPurifierType_SelectedIndexChanged;

        pnlDynamicParameters.AutoScroll = true;
        pnlDynamicParameters.Location = new Point(566, 150);
        pnlDynamicParameters.Name = "pnlDynamicParameters";
        pnlDynamicParameters.Size = new Size(254, 111);
        pnlDynamicParameters.TabIndex = 7;

        cmbVenue.Location = new Point(145, 170);
        cmbVenue.Name = "cmbVenue";
        cmbVenue.Size = new Size(130, 94);
        cmbVenue.TabIndex = 3;
        cmbVenue.SelectedIndexChanged += OnInputsChanged;
        // ItemCheck fires before the check changes, so the lists are rebuilt once it has, keeping
        // the chosen contract or ticker where the rebuilt lists still offer it.
        cmbVenue.ItemCheck += (s, e) => BeginInvoke(new Action(() =>
        {
            object contract = cmbContract.SelectedItem, ticker = cmbTicker.SelectedItem;
            UpdateAssetDropdowns();
            if (contract != null) cmbContract.SelectedItem = contract;
            if (ticker != null) cmbTicker.SelectedItem = ticker;
        }));

        cmbContract.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbContract.Location = new Point(285, 170);
        cmbContract.Name = "cmbContract";
        cmbContract.Size = new Size(120, 23);
        cmbContract.TabIndex = 4;
        cmbContract.SelectedIndexChanged += CmbContract_SelectedIndexChanged;

        cmbTicker.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbTicker.Location = new Point(285, 241);
        cmbTicker.Name = "cmbTicker";
        cmbTicker.Size = new Size(120, 23);
        cmbTicker.TabIndex = 5;
        cmbTicker.SelectedIndexChanged += CmbTicker_SelectedIndexChanged;

        btnAddPair.BackColor = Color.LightSeaGreen;
        btnAddPair.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        btnAddPair.ForeColor = Color.Transparent;
        btnAddPair.Location = new Point(497, 299);
        btnAddPair.Name = "btnAddPair";
        btnAddPair.Size = new Size(80, 30);
        btnAddPair.TabIndex = 8;
        btnAddPair.Text = "Add";
        btnAddPair.UseVisualStyleBackColor = false;
        btnAddPair.Click += BtnAddPair_Click;

        btnModifyPair.BackColor = Color.SteelBlue;
        btnModifyPair.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        btnModifyPair.ForeColor = Color.Transparent;
        btnModifyPair.Location = new Point(578, 299);
        btnModifyPair.Name = "btnModifyPair";
        btnModifyPair.Size = new Size(80, 30);
        btnModifyPair.TabIndex = 9;
        btnModifyPair.Text = "Modify";
        btnModifyPair.UseVisualStyleBackColor = false;
        btnModifyPair.Click += BtnModifyPair_Click;

        btnDeletePair.BackColor = Color.Tomato;
        btnDeletePair.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        btnDeletePair.ForeColor = Color.Transparent;
        btnDeletePair.Location = new Point(659, 299);
        btnDeletePair.Name = "btnDeletePair";
        btnDeletePair.Size = new Size(80, 30);
        btnDeletePair.TabIndex = 10;
        btnDeletePair.Text = "Delete";
        btnDeletePair.UseVisualStyleBackColor = false;
        btnDeletePair.Click += BtnDeletePair_Click;

        btnClearPair.BackColor = Color.Pink;
        btnClearPair.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        btnClearPair.ForeColor = Color.Black;
        btnClearPair.Location = new Point(740, 299);
        btnClearPair.Name = "btnClearPair";
        btnClearPair.Size = new Size(80, 30);
        btnClearPair.TabIndex = 11;
        btnClearPair.Text = "Clear";
        btnClearPair.UseVisualStyleBackColor = false;
        btnClearPair.Click += BtnClearPair_Click;

        lblActivePairs.AutoSize = true;
        lblActivePairs.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        lblActivePairs.Location = new Point(15, 20);
        lblActivePairs.Name = "lblActivePairs";
        lblActivePairs.Size = new Size(68, 15);
        lblActivePairs.TabIndex = 27;
        lblActivePairs.Text = "Active Pairs";

        lblBaseCurrency.AutoSize = true;
        lblBaseCurrency.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        lblBaseCurrency.Location = new Point(15, 150);
        lblBaseCurrency.Name = "lblBaseCurrency";
        lblBaseCurrency.Size = new Size(34, 15);
        lblBaseCurrency.TabIndex = 18;
        lblBaseCurrency.Text = "Base:";

        lblQuoteCurrency.AutoSize = true;
        lblQuoteCurrency.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        lblQuoteCurrency.Location = new Point(15, 223);
        lblQuoteCurrency.Name = "lblQuoteCurrency";
        lblQuoteCurrency.Size = new Size(43, 15);
        lblQuoteCurrency.TabIndex = 17;
        lblQuoteCurrency.Text = "Quote:";

        lblPurifierType.AutoSize = true;
        lblPurifierType.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        lblPurifierType.Location = new Point(415, 150);
        lblPurifierType.Name = "lblPurifierType";
        lblPurifierType.Size = new Size(76, 15);
        lblPurifierType.TabIndex = 16;
        lblPurifierType.Text = "Purifier Type:";

        lblVenue.AutoSize = true;
        lblVenue.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        lblVenue.Location = new Point(145, 150);
        lblVenue.Name = "lblVenue";
        lblVenue.Size = new Size(43, 15);
        lblVenue.TabIndex = 19;
        lblVenue.Text = "Venue:";

        lblContract.AutoSize = true;
        lblContract.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        lblContract.Location = new Point(285, 150);
        lblContract.Name = "lblContract";
        lblContract.Size = new Size(100, 15);
        lblContract.TabIndex = 13;
        lblContract.Text = "Contract (Future):";

        lblSymbol.AutoSize = true;
        lblSymbol.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        lblSymbol.Location = new Point(285, 222);
        lblSymbol.Name = "lblSymbol";
        lblSymbol.Size = new Size(87, 15);
        lblSymbol.TabIndex = 12;
        lblSymbol.Text = "Symbol (Spot):";

        labelRemarks.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        labelRemarks.Location = new Point(15, 330);
        labelRemarks.Name = "labelRemarks";
        labelRemarks.Size = new Size(68, 20);
        labelRemarks.TabIndex = 26;
        labelRemarks.Text = "Remarks";

        lblStatus.BackColor = SystemColors.Window;
        lblStatus.Location = new Point(15, 350);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new Size(805, 48);
        lblStatus.TabIndex = 12;
        lblStatus.Text = "lblStatus";

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FloralWhite;
        ClientSize = new Size(834, 416);
        Controls.Add(lblActivePairs);
        Controls.Add(lstPricingPairs);
        Controls.Add(lblBaseCurrency);
        Controls.Add(cmbBaseCurrency);
        Controls.Add(lblQuoteCurrency);
        Controls.Add(cmbQuoteCurrency);
        Controls.Add(lblPurifierType);
        Controls.Add(cmbPurifierType);
        Controls.Add(pnlDynamicParameters);
        Controls.Add(lblVenue);
        Controls.Add(cmbVenue);
        Controls.Add(lblContract);
        Controls.Add(cmbContract);
        Controls.Add(lblSymbol);
        Controls.Add(cmbTicker);
        Controls.Add(lblStatus);
        Controls.Add(labelRemarks);
        Controls.Add(btnAddPair);
        Controls.Add(btnModifyPair);
        Controls.Add(btnDeletePair);
        Controls.Add(btnClearPair);
        Name = "CurrencyPricingForm";
        Text = "Currency Pricing Administration Engine";
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
