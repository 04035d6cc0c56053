/*
 * Runs a strategy workspace window where the user picks a strategy definition, fills its risk and
 * dynamic parameters, creates an instance and then starts, pauses, stops, updates or unloads it.
 * Services come from OtsContainer when the form's fields are initialised. A 250 ms UI timer,
 * started from the Shown handler, repeatedly calls RefreshSnapshotData. Create and Update build
 * the same risk DTO from the numeric fields and collect parameters from every control in
 * _paramControlMap whose Tag holds a parameter definition. The lifecycle buttons pass a
 * command-building lambda to DispatchLifecycleCommand, which supplies the instance id.
 * _isGridLoadingContext is raised during bulk UI changes and always lowered in finally blocks.
 */
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;
using Ralmezo.OTS.Host.Core.Trading.RealtimeApi.Commands;
using System.ComponentModel;
using System.Runtime.Versioning;

namespace Ralmezo.OTS.Excel.Client.Forms;

/// <summary>
/// Single decoupled localized workspace window holding both deployment templates and active execution components.
/// </summary>
[SupportedOSPlatform("windows")]
public sealed partial class StrategyWorkspaceForm : OtsBaseForm
{
    #region Members and Variables

    /// <summary>
    /// Resolved once per form instance, during field initialisation, so they exist before the
    /// constructor body and InitializeComponent run.
    /// </summary>
    private readonly StrategyService _strategyService = OtsContainer.GetRequiredService<StrategyService>();
    private readonly CacheDataService _cacheService = OtsContainer.GetRequiredService<CacheDataService>();
    private readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();
    private readonly DiagnosticManager _diag = OtsContainer.GetRequiredService<DiagnosticManager>();
    /// <summary>
    /// A WinForms timer raises Tick on the UI thread, so the tick handler may touch controls
    /// directly; 250 ms gives four refreshes per second once started.
    /// </summary>
    private readonly System.Windows.Forms.Timer _uiRefreshTimer = new() { Interval = 250 };

    /// <summary>
    /// Create, Defaults and Update return early while this is null; Clear uses its Name as the
    /// default instance name.
    /// </summary>
    private StrategyDefinitionDto? _selectedDefinition;
    /// <summary>
    /// Null means creation mode. Clear sets it to null, and Update replaces it with the cached copy
    /// after a successful reload.
    /// </summary>
    private StrategyInstanceDto? _activeInstance;
    /// <summary>
    /// Raised during initialisation and Clear, and reset in their finally blocks so an exception
    /// cannot leave it set.
    /// </summary>
    private bool _isGridLoadingContext = false;
    private TableLayoutPanel tlpAlgorithmParameters;
    /// <summary>
    /// Holds the constructor argument until Shown runs; after a successful Create it takes the new
    /// instance id returned by the host.
    /// </summary>
    private Guid? _pendingInstanceId = null;
    /// <summary>
    /// Controls whose Tag is not a StrategyParameterOutputDto are skipped when Create and Update
    /// collect parameters.
    /// </summary>
    private readonly Dictionary<string, System.Windows.Forms.Control> _paramControlMap = [];
    private readonly Dictionary<string, Dictionary<string, Control>> _legControlMap = [];
    /// <summary>
    /// Tracks whether telemetryPage is currently in tabLegsContainer.TabPages; Create re-inserts
    /// the page when this is false.
    /// </summary>
    private bool _isTelemetryTabVisible = true;
    /// <summary>
    /// Data source of dgvActiveInstances, bound in the constructor, so edits to this list show in
    /// the grid.
    /// </summary>
    private readonly BindingList<StrategyInstanceDto> _localInstancesBindingList = [];
    /// <summary>
    /// Shared balloon tooltip with a half-second delay before showing and an eight-second display
    /// time.
    /// </summary>
    private readonly ToolTip _paramToolTip = new()
    {
        ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info,
        ToolTipTitle = "Parameter Info",
        IsBalloon = true,
        InitialDelay = 500,
        AutoPopDelay = 8000
    };

    /// <summary>
    /// Status groups shared by every form instance; being static readonly, they can only be
    /// assigned in a static initialiser or static constructor.
    /// </summary>
    private static readonly StrategyInstanceStatus[] IsAliveStatuses;
    private static readonly StrategyInstanceStatus[] RunningStatuses;
    private static readonly StrategyInstanceStatus[] PausedStatuses;
    private static readonly StrategyInstanceStatus[] FinalStatuses;

    /// <summary>
    /// Fonts shared across all instances of the form rather than created per window.
    /// </summary>
    private static readonly Font titleFont;
    private static readonly Font labelFont;
    private static readonly Font monoFont;
    private static readonly Font buttonFont;
    private static readonly Font labelItalicFont;

    private IContainer components;

    /// <summary>
    /// Risk inputs read by Create and Update into StrategyRiskParametersDto; the order and latency
    /// limits are cast from decimal to int, so fractional values are truncated.
    /// </summary>
    private TextBox txtInstanceName;
    private ComboBox cmbPortfolio;
    private TextBox txtBaseCurrency;
    private NumericUpDown numMaxSessionLoss;
    private NumericUpDown numMaxNotionalExposure;
    private CheckBox chkAutoStopOnSessionLoss;
    private NumericUpDown numMaxSessionProfit;
    private NumericUpDown numMaxOpenOrders;
    private NumericUpDown numMaxConsecutiveRejections;
    private NumericUpDown numMaxMarketDataLatencyMs;
    private TableLayoutPanel tlpWorkspaceLayout;
    private GroupBox gbDefinitionSelector;
    private TableLayoutPanel tlpTopSelectorFields;
    private Label lblDefinitionsTitle;
    private ComboBox cmbDefinitions;
    private Label lblDefTypeTitle;
    private TextBox txtDefType;
    private Label lblDefModuleTitle;
    private TextBox txtDefModule;
    private Label lblDefVersionTitle;
    private TextBox txtDefVersion;
    private Label lblDefDescription;
    private TabControl tabLegsContainer;
    private TabPage riskPage;
    private TabPage telemetryPage;
    private GroupBox gbActiveInstancesContainer;
    private DataGridView dgvActiveInstances;
    private Panel pnlBottomActions;
    private Button btnClear;
    private Button btnDefaults;
    private Button btnCreate;
    private Button btnLifecycleStart;
    private Button btnLifecyclePause;
    private Button btnLifecycleStop;
    private Button btnUpdate;
    private Button btnUnload;
    private Button btnClose;
    private TableLayoutPanel tlpRiskManagement;
    private Label lblSecMetrics;
    private Label lblLineMetrics;
    private Label lblSecTimestamps;
    private Label lblLineTimestamps;
    private Label lblTelemetryInstanceNameTitle;
    private Label lblStatusTitle;
    private Label lblObjectivePnlTitle;
    private Label lblRealizedPnlTitle;
    private Label lblUnrealizedPnlTitle;
    private Label lblTradesTitle;
    private Label lblOrdersTitle;
    private Label lblLastOrderAtTitle;
    private Label lblLastTradeAtTitle;
    private Label lblTelemetryInstanceNameValue;
    private Label lblStatusValue;
    private Label lblObjectivePnlValue;
    private Label lblRealizedPnlValue;
    private Label lblUnrealizedPnlValue;
    private Label lblTradesValue;
    private Label lblOrdersValue;
    private Label lblLastOrderValue;
    private Label lblLastTradeValue;
    /// <summary>
    /// A TextBox despite its name; it receives validation, deployment and hot-reload messages.
    /// </summary>
    private TextBox lblStatusMessageValue;
    private Label lblSecPortfolio;
    private Label lblLinePortfolio;
    private Label lblSecExposure;
    private Label lblLineExposure;
    private Label lblSecOrderLimits;
    private Label lblLineOrderLimits;
    private Label lblRiskInstanceNameTitle;
    private Label lblRiskPortfolioTitle;
    private Label lblRiskBaseCurrencyTitle;
    private Label lblRiskMaxSessionProfitTitle;
    private Label lblRiskMaxNotionalExposureTitle;
    private Label lblRiskMaxSessionLossTitle;
    private Label lblRiskMaxOpenOrdersTitle;
    private Label lblRiskMaxConsecutiveRejectionsTitle;
    private Label lblRiskMaxMarketDataLatencyTitle;
    private TableLayoutPanel pnlCellInstanceName;
    private TableLayoutPanel pnlCellPortfolio;
    private TableLayoutPanel pnlCellBaseCurrency;
    private TableLayoutPanel pnlCellMaxSessionProfit;
    private TableLayoutPanel pnlCellMaxNotionalExposure;
    private TableLayoutPanel pnlCellMaxSessionLoss;
    private TableLayoutPanel pnlCellAutoStopSessionLoss;
    private TableLayoutPanel pnlCellMaxOpenOrders;
    private TableLayoutPanel pnlCellMaxConsecutiveRejections;
    private TableLayoutPanel pnlCellMaxMarketDataLatency;
    private TableLayoutPanel tlpTelemetryLayout;
    private Label lblSecTelemetry;
    private Label lblLineTelemetry;
    private TableLayoutPanel pnlCellTelInstanceName;
    private TableLayoutPanel pnlCellTelStatus;
    private TableLayoutPanel pnlCellTelObjectivePnl;
    private TableLayoutPanel pnlCellTelRealizedPnl;
    private TableLayoutPanel pnlCellTelUnrealizedPnl;
    private TableLayoutPanel pnlCellTelTrades;
    private TableLayoutPanel pnlCellTelOrders;
    private TableLayoutPanel pnlCellTelLastOrder;
    private TableLayoutPanel pnlCellTelLastTrade;
    private TableLayoutPanel pnlCellStatusMessage;
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Instantiates the unified controller viewport.
    /// </summary>
    /// <param name="loadedInstanceId">Optional configuration GUID to target for immediate run-mode hydration.</param>
    public StrategyWorkspaceForm(Guid? loadedInstanceId = null)
    {
        // Must run first, because every following line uses controls that it creates.
        InitializeComponent();

        // Fixed initial height
        Height = 800;

        // Only stored here; the lookup and hydration wait for the Shown event.
        _pendingInstanceId = loadedInstanceId;

        // Bind local grid data source memory stream
        dgvActiveInstances.DataSource = _localInstancesBindingList;

        // Subscribe internal component workflow handlers
        cmbDefinitions.SelectedIndexChanged += CmbDefinitions_SelectedIndexChanged;
        // Handlers are attached after the data source is bound, so binding the list does not run
        // them.
        dgvActiveInstances.SelectionChanged += DgvActiveInstances_SelectionChanged;
        btnClear.Click += BtnClear_Click;
        btnDefaults.Click += BtnDefaults_Click;
        btnCreate.Click += BtnCreate_Click;
        btnLifecycleStart.Click += BtnLifecycleStart_Click;
        btnLifecyclePause.Click += BtnLifecyclePause_Click;
        btnLifecycleStop.Click += BtnLifecycleStop_Click;
        btnUpdate.Click += BtnUpdate_Click;
        btnUnload.Click += BtnUnload_Click;
        btnClose.Click += BtnClose_Click;

        // Only attaches the tick handler; the timer is started in the Shown handler and restarted
        // by Clear.
        _uiRefreshTimer.Tick += (s, e) => RefreshSnapshotData();

        // Subscribe to the native window event queue to initialize when the STA message pump is active
        this.Shown += StrategyWorkspaceForm_Shown;
    }

    /// <summary>
    /// Picks one of three paths: a cached pending instance is loaded and shown on the telemetry
    /// tab, while an unknown id or no id falls back to creation mode on the risk tab.
    /// </summary>
    private void StrategyWorkspaceForm_Shown(object? sender, EventArgs e)
    {
        // Detaching first makes the initialisation run only once for this form.
        this.Shown -= StrategyWorkspaceForm_Shown;
        _isGridLoadingContext = true;  // Blocks expensive event re-entry chains temporarily
        try
        {
            // Runs before any selection so the definitions combobox is filled before it is read
            // below.
            LoadWorkspaceInitialData();

            // Start background polling only once the form is shown and the message pump is running
            if (!_uiRefreshTimer.Enabled)
            {
                // The Enabled check prevents a second Start if the timer is already running.
                _uiRefreshTimer.Start();
                _diag.Log("INFO", "UI Refresh Timer vinculado com sucesso ao Message Pump da thread STA.");
            }

            // Hydrate workspace view context based on initial target flight intent
            if (_pendingInstanceId != null)
            {
                // Safety pipe lookup: Retrieve instance metadata FIRST in order to discover target Definition structure
                var targetInstance = _cacheService.GetStrategyInstance((Guid)_pendingInstanceId);

                // An id that is not in the cache falls through to the same creation-mode setup as
                // having no id at all.
                if (targetInstance != null)
                {
                    // Finds the instance's definition by StrategyDefinitionId; if none matches,
                    // the combobox and _selectedDefinition stay as they were.
                    var matchingDef = _cacheService.GetAllStrategyDefinitions()
                        .FirstOrDefault(d => d.Id == targetInstance.StrategyDefinitionId);

                    // Bake optimum UI state rails and template fields safely behind the locked gate
                    if (matchingDef != null)
                    {
                        _selectedDefinition = matchingDef;

                        // Silently snap combobox state to the active parameter topology component
                        cmbDefinitions.SelectedValue = targetInstance.StrategyDefinitionId;
                        // Called explicitly instead of relying on the event raised by the
                        // SelectedValue assignment, so the definition's parameter controls are
                        // built before the instance values are written onto them.
                        CmbDefinitions_SelectedIndexChanged(cmbDefinitions, EventArgs.Empty);
                    }

                    // Unlock event chains
                    _isGridLoadingContext = false;

                    // Proceed to hydrate active input values onto top template panels
                    HydrateActiveInstanceContext((Guid)_pendingInstanceId);
                    // Called once now so telemetry shows immediately instead of after the first
                    // 250 ms tick.
                    RefreshSnapshotData();

                    // A loaded instance opens on telemetry, whereas creation mode below opens on
                    // the risk page.
                    tabLegsContainer.SelectedTab = telemetryPage;
                }
                else
                {
                    // Unlock context gate
                    _isGridLoadingContext = false;

                    // Initialize fallback telemetry templates under the creation mode header
                    if (cmbDefinitions.Items.Count > 0)
                    {
                        CmbDefinitions_SelectedIndexChanged(cmbDefinitions, EventArgs.Empty);
                    }

                    // With the instance missing from the cache, the form behaves as if no id had
                    // been passed.
                    tabLegsContainer.SelectedTab = riskPage;
                    _activeInstance = null;
                    ApplyFormState();
                }
            }
            else
            {
                // Unlock context gate
                _isGridLoadingContext = false;

                // Initialize fallback telemetry templates under the creation mode header
                if (cmbDefinitions.Items.Count > 0)
                {
                    CmbDefinitions_SelectedIndexChanged(cmbDefinitions, EventArgs.Empty);
                }

                tabLegsContainer.SelectedTab = riskPage;
                _activeInstance = null;
                ApplyFormState();
            }
        }
        catch (Exception ex)
        {
            // Failures are logged only; the form stays open in whatever state it reached.
            _diag.Log("ERROR", $"Form initialization Shown workflow failed: {ex.Message}", ex);
        }
        finally
        {
            // Runs on every path, including exceptions thrown while the flag was still raised.
            _isGridLoadingContext = false;
        }
    }

    #endregion

    #region Button Handlers
    /// <summary>
    /// Returns the form to creation mode without changing the selected definition or the parameter
    /// values already entered.
    /// </summary>
    private void BtnClear_Click(object? sender, EventArgs e)
    {
        // The refresh timer is paused while the state is cleared and started again at the end,
        // so a later Create still gets live telemetry.
        if (_uiRefreshTimer.Enabled)
        {
            // Stopping the timer keeps a tick from repainting telemetry from an instance that is
            // being cleared.
            _uiRefreshTimer.Stop();
        }

        // Raised so selection changes caused by clearing the grid below run while the gate is set.
        _isGridLoadingContext = true;

        try
        {
            // 1. Wipe active deployment memory state pipe
            _activeInstance = null;

            // 2. Clear field metadata UI components
            txtInstanceName.Text = _selectedDefinition?.Name ?? string.Empty;

            // 3. Reset telemetry aggregators back to zero baseline infrastructure values
            btnCreate.Text = "Create";
            // Restores the orange creation look of the Create button.
            btnCreate.BackColor = System.Drawing.Color.FromArgb(242, 142, 43);
            lblTelemetryInstanceNameValue.Text = "None loaded";
            lblStatusValue.Text = "OFFLINE";
            lblStatusValue.ForeColor = System.Drawing.Color.Gray;
            lblStatusMessageValue.Text = string.Empty;

            // 4. Clear line-item active execution list focus and selections
            dgvActiveInstances.CurrentCell = null;
            // Setting CurrentCell to null and clearing the selection together leave no grid row
            // focused or highlighted.
            dgvActiveInstances.ClearSelection();

            // 5. Reset component layout state to initial creation template mode
            ApplyFormState();

            // 6. Snap tab controller back to raw configuration inputs page
            tabLegsContainer.SelectedTab = riskPage;
        }
        finally
        {
            // The timer restarts here on every path, even if it was not running when Clear was
            // pressed.
            _isGridLoadingContext = false;
            _uiRefreshTimer.Start();
        }
    }

    /// <summary>
    /// Does nothing until a definition is selected.
    /// </summary>
    private void BtnDefaults_Click(object? sender, EventArgs e)
    {
        if (_selectedDefinition == null) return;

        // Roll back inputs to standard factory template values
        if (_selectedDefinition.RiskParameters != null)
        {
            // Risk inputs are reset only when the definition carries risk parameters; otherwise
            // the current values stay.
            PopulateRiskDefaults(_selectedDefinition.RiskParameters);
        }

        // Re-hook individual parameters back to their default values
        CmbDefinitions_SelectedIndexChanged(cmbDefinitions, EventArgs.Empty);

        // Logged after both the risk reset and the parameter rebuild have run.
        _diag.Log("INFO", $"Workspace deployment parameters successfully rolled back to standard factory blueprints for definition: {_selectedDefinition.Name}");
    }

    /// <summary>
    /// An async void handler, so every exception must be caught inside it; nothing can observe the
    /// returned task.
    /// </summary>
    private async void BtnCreate_Click(object? sender, EventArgs e)
    {
        if (_selectedDefinition == null) return;

        try
        {
            // Accepts a Guid or a parseable string. A value that parses as neither, such as "abc",
            // becomes Guid.Empty, which fails validation for every plugin except the exempt one.
            Guid portfolioGuid = cmbPortfolio.SelectedValue switch
            {
                Guid g => g,
                string s when Guid.TryParse(s, out var res) => res,
                _ => Guid.Empty
            };

            // A portfolio is required for every plugin except "Dollar Hedge".
            if (_selectedDefinition.PluginName != "Dollar Hedge" && portfolioGuid == Guid.Empty)
            {
                // Returns before the button is disabled; the finally block still runs and leaves
                // it enabled.
                DispatchStatusMessage("Validation Error: Please select a valid Portfolio.", isError: true);
                return;
            }

            // Only empty names are rejected; a name made of spaces passes this check.
            if (String.IsNullOrEmpty(txtInstanceName.Text))
            {
                DispatchStatusMessage("Validation Error: Please inform a name for this instance.", isError: true);
                return;
            }

            // Disabled for the length of the request to block a second submit; the finally block
            // re-enables it on every path.
            btnCreate.Enabled = false;

            // 1. Map static risk parameters block using centralized DTO mapper
            var riskParams = new StrategyRiskParametersDto
            {
                BaseCurrency = txtBaseCurrency.Text,
                MaxSessionProfit = numMaxSessionProfit.Value,
                MaxNotionalExposure = numMaxNotionalExposure.Value,
                MaxSessionLoss = numMaxSessionLoss.Value,
                AutoStopOnSessionLoss = chkAutoStopOnSessionLoss.Checked,
                MaxOpenOrders = (int)numMaxOpenOrders.Value,
                MaxConsecutiveRejections = (int)numMaxConsecutiveRejections.Value,
                MaxMarketDataLatencyMs = (int)numMaxMarketDataLatencyMs.Value
            };

            // 2. Map dynamic parameters collection structure explicitly
            var dynamicParams = new List<StrategyParameterCreateDto>();
            // Parameters are added in dictionary enumeration order, one per control tagged with a
            // definition.
            foreach (var kvp in _paramControlMap)
            {
                if (kvp.Value.Tag is StrategyParameterOutputDto definition)
                {
                    dynamicParams.Add(MapControlToParameterDto(kvp.Value, definition));
                }
            }

            // 2.1. Map custom nested collections (like Arbitrage Routing Rails paths)
            var customLegs = new List<StrategyLegCreateDto>();
            // Plugin names are compared case-insensitively; any other plugin sends an empty leg
            // list.
            if (_selectedDefinition.PluginName.Equals("Ralmezo Arbitrage", StringComparison.OrdinalIgnoreCase))
            {
                customLegs = CaptureRalmezoArbitrageLegs();
            }
            else if (_selectedDefinition.PluginName.Equals("StableFx Arbitrage", StringComparison.OrdinalIgnoreCase))
            {
                customLegs = CaptureStableFxArbitrageLegs();
            }
            else if (_selectedDefinition.PluginName.Equals("Basket", StringComparison.OrdinalIgnoreCase))
            {
                customLegs = CaptureBasketLegs();
            }

            // 3. Dispatch network message pipeline
            if (_activeInstance == null)
            {
                // Reached only in creation mode; when an instance is loaded, the click ends here
                // without sending anything.
                var command = new CreateStrategyInstanceCommand(
                    Meta: CreateMeta(),
                    StrategyDefinitionId: _selectedDefinition.Id,
                    StrategyInstanceName: txtInstanceName.Text,
                    PluginName: _selectedDefinition.PluginName,
                    PortfolioId: portfolioGuid,
                    RuntimeRiskParameters: riskParams,
                    Parameters: dynamicParams,
                    Legs: customLegs
                );

                // Uses CancellationToken.None, so closing the form does not cancel a create that
                // is in flight.
                var result = await _strategyService.CreateAsync(command, CancellationToken.None);

                // Read after the await, so this is the name shown in the text box when the host
                // replies.
                string currentInstanceName = txtInstanceName.Text;
                string currentStrategyType = _selectedDefinition.Name;

                // Success also needs a returned id; a success without an id takes the failure
                // branch below.
                if (result.IsSuccess && result.StrategyInstanceId != null)
                {

                    _diag.Log("INFO", $"Strategy deployment command executed successfully for instance '{currentInstanceName}' [Type: {currentStrategyType}].");

                    // Clears any earlier validation or deployment error before switching to
                    // monitoring mode.
                    lblStatusMessageValue.Text = String.Empty;

                    // Anchor active deployment context identifier pointer onto workspace pipeline state
                    _pendingInstanceId = result.StrategyInstanceId;

                    // Force refresh cache so the MarketDataDashboard gets the new strategy preventing long awaiting time
                    await _cacheService.RefreshCacheIfNeededAsync(force: true);

                    // Change UI state from creation mode to monitoring mode
                    if (!_isTelemetryTabVisible)
                    {
                        // Index 0 puts telemetry back as the first tab.
                        tabLegsContainer.TabPages.Insert(0, telemetryPage);
                        _isTelemetryTabVisible = true;
                    }

                    // Telemetry is shown at once so the timer's updates are visible while the host
                    // syncs.
                    tabLegsContainer.SelectedTab = telemetryPage;

                    // Enter monitoring deployment state while awaiting backend loop approval
                    ApplyFormState(StrategyInstanceStatus.Loading);
                    // Written after ApplyFormState so this interim text replaces whatever that
                    // call set for Loading, until the refresh timer reports the real status.
                    lblStatusValue.Text = "WAITING SYNC...";
                    lblStatusValue.ForeColor = System.Drawing.Color.DarkOrange;
                }
                else
                {
                    // A missing ErrorMessage falls back to a fixed text, so the message is never
                    // blank.
                    string errorDetails = $"Deployment Fault for '{currentInstanceName}' [{currentStrategyType}]: {result.ErrorMessage ?? "Unknown host refusal"}";

                    lblStatusMessageValue.Text = errorDetails;
                    tabLegsContainer.SelectedTab = riskPage;

                    DispatchStatusMessage(errorDetails, isError: true);

                    _diag.Log("ERROR",
                        $"Strategy deployment rejected by server for instance '{currentInstanceName}' ({currentStrategyType}):\n\n{result.ErrorMessage ?? "Unknown infrastructure failure"}");
                }
            }
        }
        catch (Exception ex)
        {
            // Captured again here because the exception may come before the names in the try block
            // were set.
            string safeName = txtInstanceName.Text ?? "Unknown_Name";
            string safeType = _selectedDefinition?.Name ?? "Unknown_Type";

            _diag.Log("ERROR", $"Deployment infrastructure pipeline failure for instance '{safeName}' [Type: {safeType}].", ex);

            lblStatusMessageValue.Text = "Critical Failure on '" + safeName + "': " + ex.Message;
            // Unlike a host refusal, which opens the risk page, an exception opens the telemetry
            // page with the failure text.
            tabLegsContainer.SelectedTab = telemetryPage;

            DispatchStatusMessage("Critical Failure on '" + safeName + "': " + ex.Message, isError: true);

            _diag.Log("ERROR", $"A critical infrastructure error occurred during deployment of '{safeName}' ({safeType}):\n\n{ex.Message}", ex);
        }
        finally
        {
            // Runs even for early returns and exceptions, so the button cannot stay disabled.
            btnCreate.Enabled = true;
        }
    }

    /// <summary>
    /// The lambda receives the instance id from DispatchLifecycleCommand and wraps it in a freshly
    /// created Meta.
    /// </summary>
    private async void BtnLifecycleStart_Click(object? sender, EventArgs e)
    {
        await DispatchLifecycleCommand("Start", (id) =>
            _strategyService.StartAsync(new StartStrategyInstanceCommand(CreateMeta(), id)));
    }

    private async void BtnLifecyclePause_Click(object? sender, EventArgs e)
    {
        await DispatchLifecycleCommand("Pause", (id) =>
            _strategyService.PauseAsync(new PauseStrategyInstanceCommand(CreateMeta(), id)));
    }

    private async void BtnLifecycleStop_Click(object? sender, EventArgs e)
    {
        // Stop needs explicit confirmation; choosing No sends nothing.
        var confirm = OtsMessageBox.Show("Stop execution module and flatten outstanding market positions?",
            "HFT Emergency Protocol", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        if (confirm == DialogResult.Yes)
        {
            await DispatchLifecycleCommand("Stop", (id) =>
                _strategyService.StopAsync(new StopStrategyInstanceCommand(CreateMeta(), id)));
        }
    }

    /// <summary>
    /// Sends only risk and dynamic parameters; legs are not collected on update.
    /// </summary>
    private async void BtnUpdate_Click(object? sender, EventArgs e)
    {
        // Needs both an active instance and a selected definition; otherwise the click does
        // nothing.
        if (_activeInstance == null || _selectedDefinition == null) return;

        // Captured before any await so the log and error texts name the instance that was updated,
        // even if the form state changes meanwhile.
        string instanceName = _activeInstance.Name;
        string strategyType = _selectedDefinition.Name;

        try
        {
            // 1. Map static risk parameters block using centralized DTO mapper
            var riskParams = new StrategyRiskParametersDto
            {
                BaseCurrency = txtBaseCurrency.Text,
                MaxSessionProfit = numMaxSessionProfit.Value,
                MaxNotionalExposure = numMaxNotionalExposure.Value,
                MaxSessionLoss = numMaxSessionLoss.Value,
                AutoStopOnSessionLoss = chkAutoStopOnSessionLoss.Checked,
                MaxOpenOrders = (int)numMaxOpenOrders.Value,
                MaxConsecutiveRejections = (int)numMaxConsecutiveRejections.Value,
                MaxMarketDataLatencyMs = (int)numMaxMarketDataLatencyMs.Value
            };

            // 2. Map dynamic parameters collection structure explicitly
            var dynamicParams = new List<StrategyParameterCreateDto>();
            foreach (var kvp in _paramControlMap)
            {
                if (kvp.Value.Tag is StrategyParameterOutputDto definition)
                {
                    dynamicParams.Add(MapControlToParameterDto(kvp.Value, definition));
                }
            }

            // 3. Dispatch network modification pipeline mapping only clean structural parameters
            var command = new UpdateStrategyInstanceParametersCommand(
                Meta: CreateMeta(),
                StrategyDefinitionId: _activeInstance.StrategyDefinitionId,
                StrategyInstanceId: _activeInstance.Id,
                RuntimeRiskParameters: riskParams,
                Parameters: dynamicParams
            );

            _diag.Log("INFO",
                $"Dispatching live parameter hot-reload command for flight instance '{instanceName}' [Type: {strategyType}].");

            // Also uses CancellationToken.None, so the hot-reload request cannot be cancelled from
            // the form.
            var result = await _strategyService.UpdateStrategyInstanceParametersAsync(command, CancellationToken.None);

            // BeginInvoke only queues the async lambda on the UI message loop and returns. The
            // outer catch cannot see its exceptions, so the lambda has its own try/catch.
            BeginInvoke(async () =>
            {
                try
                {
                    if (result.IsSuccess)
                    {
                        // Warnings are joined with commas; with none, a fixed success text is
                        // shown instead.
                        string warnings = result.Warnings.Count > 0 ? string.Join(", ", result.Warnings) : string.Empty;
                        if (string.IsNullOrWhiteSpace(warnings))
                        {
                            warnings = "Hot-reload command was executed successfully.";
                        }
                        lblStatusMessageValue.Text = warnings;
                        // The cache is reloaded before the instance is read back, so the updated
                        // parameters come from the reloaded cache.
                        await _cacheService.ReloadStrategyInstance();

                        StrategyInstanceDto? updatedInstance = _activeInstance is null ? null : _cacheService.GetStrategyInstance(_activeInstance.Id);
                        // If the instance is no longer in the cache, or Clear emptied the form
                        // meanwhile, _activeInstance is kept as it is rather than replaced.
                        if (updatedInstance != null)
                        {
                            _activeInstance = updatedInstance;
                        }
                        // The grid is refreshed whether or not the instance could be re-read.
                        RefreshActiveInstancesGrid();
                    }
                    else
                    {
                        // On rejection, all errors and warnings are joined into one message that
                        // is both logged and displayed.
                        string errors = string.Join(", ", result.Errors);
                        string warnings = string.Join(", ", result.Warnings);
                        string errorDetails = $"Live runtime modification process failed for instance '{instanceName}' [Type: {strategyType}]. Errors: [{errors}], Warnings: [{warnings}]";
                        _diag.Log("ERROR", errorDetails);
                        lblStatusMessageValue.Text = errorDetails;
                    }
                }
                catch (Exception ex)
                {
                    _diag.Log("ERROR",
                        $"UI state hydration failed post parameter update for '{instanceName}': {ex.Message}",
                        ex);
                }
            });
        }
        catch (Exception ex)
        {
            // Reached when building or sending the command throws; failures inside the queued
            // callback are logged there instead.
            _diag.Log("ERROR",
                $"Live runtime modification process failed for instance '{instanceName}' [Type: {strategyType}].", ex);
            lblStatusMessageValue.Text = "Hot-Reload Failure on '" + instanceName + "': " + ex.Message;
        }
        finally
        {
            // Runs as soon as the callback is queued, so the tab switches before the update result
            // is shown.
            tabLegsContainer.SelectedTab = telemetryPage;
            btnCreate.Enabled = true;
        }
    }

    /// <summary>
    /// Goes through the same lifecycle dispatch as Start and Pause, without a confirmation prompt.
    /// </summary>
    private async void BtnUnload_Click(object? sender, EventArgs e)
    {
        await DispatchLifecycleCommand("Unload", (id) =>
            _strategyService.UnloadAsync(new UnloadStrategyInstanceCommand(CreateMeta(), id)));
    }

    private async void BtnClose_Click(object? sender, EventArgs e)
    {
        // Close raises the usual FormClosing and FormClosed events; the refresh timer is not
        // stopped here.
        Close();
    }

    #endregion
}
