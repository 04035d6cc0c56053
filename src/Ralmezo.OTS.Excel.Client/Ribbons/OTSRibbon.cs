/*
 * Builds the Excel ribbon tab and answers every callback that Office makes for it. GetCustomUI
 * returns the ribbon XML, and each onAction or get* name in that XML must be a public method here;
 * Office calls the get* methods again whenever the ribbon is invalidated. The values those
 * callbacks return come from static fields and from services resolved through OtsContainer, such
 * as engine status, hedge data, orders and login state. RefreshRibbon throttles invalidation with
 * an interlocked flag and a timestamp and hands the actual Invalidate call to Excel's main thread.
 * Each floating window runs its own message loop on a dedicated STA thread, and a static field
 * lets a second click reuse that window instead of opening another. Order and strategy actions
 * find a GUID in the active cell or row, then run their service calls through RunSafeAsync, which
 * logs any failure.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ExcelDna.Integration;
using ExcelDna.Integration.CustomUI;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Versioning;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Common.Exceptions.Orders;
using Ralmezo.OTS.Excel.Client.Configuration;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.DMA;
using Ralmezo.OTS.Excel.Client.Forms;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;
using Ralmezo.OTS.Excel.WebSocket.Interfaces;

namespace Ralmezo.OTS.Excel.Client.Ribbons
{
    /// <summary>
    /// Ribbon for OTS Excel Trading and Strategy Management.
    /// Handles session authentication, environment switching, hedge monitoring, strategy and order tools.
    /// </summary>
    [ComVisible(true)]
    [Guid("D4B3E2A1-1234-4567-89AB-CDEFFEDCBA98")]
    [SupportedOSPlatform("windows")]
    public class OtsRibbon : ExcelRibbon
    {
        /// <summary>
        /// A form field that is non-null and not disposed means that window is open, so clicking
        /// the button again activates it instead of starting a new thread. Each field is assigned
        /// on the form's own STA thread and read from the ribbon callback thread. The form's
        /// FormClosed handler sets it back to null.
        /// </summary>
        private static Form? _logForm;
        /// <summary>
        /// Holds the thread started by the most recent launch of the log console; it is only used
        /// to set the apartment state and start the thread.
        /// </summary>
        private static Thread? _logUIThread;
        private static StrategyWorkspaceForm? _strategyForm;
        private static OrderPlaceForm? _orderPlaceForm;
        private static OrderModifyCancelForm? _orderModifyCancelForm;
        private static Thread? _orderPlaceUIThread;
        private static Thread? _orderModifyCancelUIThread;
        private static Thread? _strategyUIThread;
        private static CurrencyPricingForm? _currencyPricingForm;
        private static Thread? _currencyPricingUIThread;

        /// <summary>
        /// Lets a raw window handle be used wherever an IWin32Window owner is expected. It attaches
        /// to the handle only when the handle is non-zero. Dispose detaches the wrapper without
        /// destroying the window, which stays owned by whoever created it.
        /// </summary>
        private class WindowWrapper : NativeWindow, IWin32Window, IDisposable
        {
            public WindowWrapper(IntPtr handle)
            {
                // With a zero handle nothing is assigned, so the wrapper's Handle stays
                // IntPtr.Zero and Dispose has nothing to release.
                if (handle != IntPtr.Zero)
                {
                    this.AssignHandle(handle);
                }
            }

            public void Dispose()
            {
                // ReleaseHandle only detaches this NativeWindow from the handle; the underlying
                // window keeps running.
                this.ReleaseHandle();
            }
        }

        // State control and throttling of ribbon refreshes
        private static int _isRefreshPending = 0;
        /// <summary>
        /// This is the single gate that IsWorkbookActive reads, and through it EnableLogin and
        /// IsFullConnected, so clearing it disables every ribbon button that has a getEnabled
        /// callback.
        /// </summary>
        private static bool _hasActiveWorkbook = false;
        /// <summary>
        /// Starting at MinValue makes the first RefreshRibbon call pass the interval check at once.
        /// The value is in UTC and is updated only after an Invalidate has actually run.
        /// </summary>
        private static DateTime _lastRefreshTime = DateTime.MinValue;

        /// <summary>
        /// Read once, when the type is initialised, so a later change to the configured interval
        /// does not affect throttling in this process.
        /// </summary>
        private static readonly TimeSpan RefreshInterval =
            TimeSpan.FromMilliseconds(OtsConfiguration.RibbonRefreshIntervalMs);

        /// <summary>
        /// Excel-DNA creates this instance when it loads the ribbon. All state is static, so every
        /// instance of the class shares it.
        /// </summary>
        public OtsRibbon()
        {
        }

        /// <summary>
        /// Null until OnLoad runs. Until then ExecuteInvalidate does nothing except release the
        /// pending flag.
        /// </summary>
        public static IRibbonUI? RibbonInstance { get; private set; }

        /// <summary>
        /// Loads the graphical layout of the Ribbon (XML) in the OTS tab.
        /// </summary>
        public override string GetCustomUI(string ribbonId)
        {
            // Every onAction/get* name in this XML must match a public instance method on this
            // class with the ribbon callback signature. A mismatch is only reported by Office at
            // runtime. In labels, '&&' (written '&amp;&amp;' in XML) shows one literal ampersand,
            // because a single '&' marks a keyboard accelerator.
            return @"<customUI xmlns='http://schemas.microsoft.com/office/2006/01/customui' onLoad='OnLoad'>
              <ribbon>
                <tabs>
                  <tab id='otsTab' label='Ralmezo OTS'>
        
                    <!-- Group 1: Connection -->
                    <group id='groupAuth' label='Connection'>
                      <dropDown id='envCombo' label='Env:' onAction='OnEnvChanged' getSelectedItemIndex='OnGetSelectedEnvIndex' getEnabled='EnableLogin'>
                        <item id='env0' label='Mocked' />
                        <item id='env1' label='Sandbox' />
                        <item id='env2' label='Production' />
                      </dropDown>
                      <button id='btnCheck' label='Verify Status' imageMso='Info' onAction='OnCheckStatusClick' getEnabled='IsWorkbookActive' />
                      <button id='btnStatusGrey' getLabel='GetStatusLabel' imageMso='PictureContrastGallery' getScreentip='GetStatusLabel' getSupertip='GetStatusSupertip' getVisible='GetStatusVisibility' />
                      <button id='btnStatusBlue' getLabel='GetStatusLabel' imageMso='PersonaStatusOffline' getScreentip='GetStatusLabel' getSupertip='GetStatusSupertip' getVisible='GetStatusVisibility' />
                      <button id='btnStatusYellow' getLabel='GetStatusLabel' imageMso='PersonaStatusAway' getScreentip='GetStatusLabel' getSupertip='GetStatusSupertip' getVisible='GetStatusVisibility' />
                      <button id='btnStatusGreen' getLabel='GetStatusLabel' imageMso='PersonaStatusOnline' getScreentip='GetStatusLabel' getSupertip='GetStatusSupertip' getVisible='GetStatusVisibility' />
                      <button id='btnStatusRed' getLabel='GetStatusLabel' imageMso='PersonaStatusBusy' getScreentip='GetStatusLabel' getSupertip='GetStatusSupertip' getVisible='GetStatusVisibility' />
                      <separator id='sepEnv' />
                      <button id='btnLogin' label='Log In' imageMso='ContactInviteToWorkspace' onAction='OnLoginClick' getEnabled='EnableLogin' />
                      <button id='btnLogoff' label='Log Out' imageMso='ContactWorkspaceUninvite' onAction='OnLogoffClick' getEnabled='IsFullConnected' />
                      <button id='btnLoggedUserConnected' getLabel='OnGetUserText' imageMso='SecurityLevelTrusted' getVisible='OnGetLoggedUserVisibility' />
                      <button id='btnLoggedUserDisconnected' getLabel='OnGetUserText' imageMso='Private' getVisible='OnGetLoggedUserVisibility' />
                    </group>

                    <!-- Group 2: Dollar Hedge -->
                    <group id='groupHedge' label='Dollar Hedge'>
                      <button id='lblHedgeTicker' getLabel='GetHedgeTickerLabel' imageMso='ArrangeBySubject' />
                      <button id='lblHedgeLastTradePrice' getLabel='GetHedgeLastTradePriceLabel' imageMso='DataTypeCurrency' />
                      <button id='lblHedgeForwardPoints' getLabel='GetHedgeForwardPointsLabel' imageMso='AccountingFormat' />
                      <separator id='sepHedgeExposure' />
                      <button id='btnHedgeStatusGrey' getLabel='GetHedgeStatusLabel' imageMso='PictureContrastGallery' getVisible='GetHedgeStatusVisibility' getScreentip='GetHedgeStatusLabel' getSupertip='GetHedgeStatusSupertip' />
                      <button id='btnHedgeStatusBlue' getLabel='GetHedgeStatusLabel' imageMso='PersonaStatusOffline' getVisible='GetHedgeStatusVisibility' getScreentip='GetHedgeStatusLabel' getSupertip='GetHedgeStatusSupertip' />
                      <button id='btnHedgeStatusYellow' getLabel='GetHedgeStatusLabel' imageMso='PersonaStatusAway' getVisible='GetHedgeStatusVisibility' getScreentip='GetHedgeStatusLabel' getSupertip='GetHedgeStatusSupertip' />
                      <button id='btnHedgeStatusGreen' getLabel='GetHedgeStatusLabel' imageMso='PersonaStatusOnline' getVisible='GetHedgeStatusVisibility' getScreentip='GetHedgeStatusLabel' getSupertip='GetHedgeStatusSupertip' />
                      <button id='btnHedgeStatusRed' getLabel='GetHedgeStatusLabel' imageMso='PersonaStatusBusy' getVisible='GetHedgeStatusVisibility' getScreentip='GetHedgeStatusLabel' getSupertip='GetHedgeStatusSupertip' /> 
                      <button id='lblHedgeSpotPrice' getLabel='GetHedgeSpotPriceLabel' imageMso='_3DLightingClassic' />
                      <button id='lblHedgeExposure' getLabel='GetHedgeExposureLabel' imageMso='AutoSum' />
                    </group>

                    <!-- Group 3: Portfolio -->
                    <group id='groupPortfolio' label='Portfolio'>
                      <button id='btnPortfolioDashboard' label='Portfolio View' imageMso='CalculatedCurrency' onAction='OnPortfolioBoardClick' getEnabled='IsFullConnected' />
                      <button id='btnPositionDashboard' label='Position Summary' imageMso='ButtonTaskOfficeDiagnostic' onAction='OnPositionBoardClick' getEnabled='IsFullConnected' />
                    </group>

                    <!-- Group 4: Strategy Management -->
                    <group id='groupStrategy' label='Strategies'>
                      <button id='btnStrategyDashboard' label='Strategy Board' imageMso='GroupTableArrange' onAction='OnStrategyBoardClick' getEnabled='IsFullConnected' />
                      <button id='btnCurrencyPricing' label='Currency Pricing' imageMso='WorkflowSettings' onAction='OnCurrencyPricingClick' getEnabled='IsFullConnected' />
                      <separator id='sepStratActions' />
                      <button id='btnStrategy' label='Strategy Workspace' size='large' imageMso='ChartMoreElement' onAction='OnStrategyClick' getEnabled='IsFullConnected' />
                      <button id='btnStopStrategy' label='Stop Strategy' imageMso='CancelRequest' onAction='OnStopAllClick' getEnabled='IsFullConnected' />
                      <separator id='sepStratGlobalPanic' />
                      <button id='btnGlobalPanic' label='Stop All' size='large' imageMso='TrustCenter' onAction='OnGlobalPanicClick' getEnabled='IsFullConnected' />
                    </group>

                    <!-- Group 5: Order Management & Direct Market Access-->
                    <group id='groupOrders' label='Orders &amp;&amp; Fills'>
                      <button id='btnViewOrders' label='Orders Board' imageMso='AdpStoredProcedureQueryUpdate' onAction='OnOrderBoardClick' getEnabled='IsFullConnected' />
                      <button id='btnViewFills' label='Fills Board' imageMso='AdpStoredProcedureQueryMakeTable' onAction='OnFillBoardClick' getEnabled='IsFullConnected' />
                      <separator id='sepOrders' />
                      <button id='btnNewOrder' label='New Order' imageMso='InkEntryMode' onAction='OnNewOrderClick' getEnabled='IsFullConnected' />
                      <button id='btnModifyOrder' label='Modify' imageMso='InkingStart' onAction='OnModifyOrderClick' getEnabled='IsFullConnected' />
                      <button id='btnCancelOrder' label='Cancel' imageMso='ReviewDeleteComment' onAction='OnCancelOrderClick' getEnabled='IsFullConnected' />
                    </group>

                    <!-- Group 6: Tools -->
                    <group id='groupTools' label='Tools'>
                      <button id='btnConnectorDashboard' label='Connector Board' imageMso='ConferenceMeetNow' onAction='OnConnectorBoardClick' getEnabled='IsFullConnected' />
                      <button id='btnRefreshCache' label='Refresh Cache' imageMso='AccessRefreshAllLists' onAction='OnRefreshCacheClick' getEnabled='IsFullConnected' />
                      <button id='btnShowDiagnostics' label='Logs' imageMso='PasteDontMergeList' onAction='OnShowDiagnosticsClick' getEnabled='IsWorkbookActive' />
                    </group>
                  </tab>
                </tabs>
              </ribbon>
            </customUI>";
        }

        /// <summary>
        /// Ribbon loading event (OnLoad). Captures the reference and forces initial check.
        /// </summary>
        public void OnLoad(IRibbonUI ribbon)
        {
            // The reference has to be stored before SetWorkbookState(true) below, because that
            // call triggers a refresh, and ExecuteInvalidate can only invalidate once
            // RibbonInstance is set.
            RibbonInstance = ribbon;

            // Initial state check at startup
            SetWorkbookState(true);

            // Initialize background heartbeat monitor
            OtsContainer.GetRequiredService<OtsBootstrapper>().StartHeartbeatMonitor();

            // Materialize the data dispatcher service
            OtsContainer.GetRequiredService<DataDispatcher>();

            OtsContainer.GetRequiredService<DiagnosticManager>().Log("INFO", "Ribbon UI initialized.");
        }

        /// <summary>
        /// Protects and throttles Excel's UI refresh.
        /// If there is already a pending invalidate in the queue, aborts the operation.
        /// Limits refreshes to the configured refresh interval (Throttling).
        /// </summary>
        public static void RefreshRibbon()
        {
            // Atomic protection to block multiple invalidates occurring
            // simultaneously on Excel's Main Thread (Message Pump).
            if (Interlocked.Exchange(ref _isRefreshPending, 1) == 1)
            {
                // When the flag was already 1, an invalidate is queued or delayed. This call is
                // dropped because that pending invalidate makes Office query every callback again,
                // so it will pick up whatever state changed in the meantime.
                return;
            }

            // UTC keeps the throttle interval independent of local clock changes such as
            // daylight-saving shifts.
            DateTime now = DateTime.UtcNow;
            TimeSpan timeSinceLast = now - _lastRefreshTime;

            // Example with an interval of 500 ms: if the last invalidate ran 600 ms ago, it runs
            // now; if it ran 200 ms ago, the else branch waits the remaining 300 ms.
            if (timeSinceLast >= RefreshInterval)
            {
                // Even on this immediate path the work is queued for Excel's main thread, and the
                // flag stays at 1 until that queued macro runs.
                ExecuteInvalidate(now);
            }
            else
            {
                // Throttling: schedules the next refresh within the remaining interval fraction
                TimeSpan remainingDelay = RefreshInterval - timeSinceLast;
                // The continuation runs on a thread-pool thread, and ExecuteInvalidate marshals
                // back to Excel. The timestamp passed in is the time the delay finished, not the
                // time the queued Invalidate finally runs.
                _ = Task.Delay(remainingDelay).ContinueWith(_ => { ExecuteInvalidate(DateTime.UtcNow); });
            }
        }

        /// <summary>
        /// Executes the visual update (Invalidate) within the Excel UI Main Thread.
        /// </summary>
        private static void ExecuteInvalidate(DateTime executionTime)
        {
            // QueueAsMacro runs the delegate on Excel's main thread once Excel is ready to run
            // macros. IRibbonUI is a COM object tied to that thread, so RefreshRibbon can be
            // called from any thread.
            ExcelAsyncUtil.QueueAsMacro(() =>
            {
                try
                {
                    // Before OnLoad there is no ribbon to invalidate. The finally block still
                    // clears the flag, so later refreshes are not blocked.
                    if (RibbonInstance != null)
                    {
                        RibbonInstance.Invalidate();
                        // The timestamp only moves when an invalidate really happened, so a
                        // skipped refresh does not delay the next one.
                        _lastRefreshTime = executionTime;
                    }
                }
                finally
                {
                    // Resetting in finally means an exception from Invalidate cannot leave the
                    // flag stuck at 1; a stuck flag would make RefreshRibbon drop every later
                    // call.
                    Interlocked.Exchange(ref _isRefreshPending, 0);
                }
            });
        }

        // --- RIBBON EVENT HANDLERS ---

        /// <summary>
        /// Ribbon actuation management for Workbook state (Workspace) enabling.
        /// </summary>
        public bool IsWorkbookActive(IRibbonControl control)
        {
            // getEnabled callback for Verify Status and Logs. The other buttons combine it with
            // the login state.
            return _hasActiveWorkbook;
        }

        /// <summary>
        /// External trigger for control of active Workbook state.
        /// </summary>
        internal static void SetWorkbookState(bool isActive)
        {
            // The flag is written before RefreshRibbon so that the callbacks Office calls after
            // the invalidate already see the new value.
            _hasActiveWorkbook = isActive;
            RefreshRibbon();
        }

        /// <summary>
        /// Controls authentication button state.
        /// </summary>
        public bool EnableLogin(IRibbonControl control)
        {
            // Used for both the Env dropdown and Log In, so the environment can only be changed
            // while logged out. With a workbook active, this and IsFullConnected are always
            // opposite; without one, both are false.
            return IsWorkbookActive(control) && !AuthService.IsAuthenticated;
        }

        /// <summary>
        /// Controls execution and floating window button state (available only when logged in and Workspace active).
        /// </summary>
        public bool IsFullConnected(IRibbonControl control)
        {
            // getEnabled for every trading, board and window button: they need both an active
            // workbook and an authenticated session.
            return IsWorkbookActive(control) && AuthService.IsAuthenticated;
        }

        /// <summary>
        /// Defines the default env dropdown based on the current environment setting.
        /// </summary>
        public int OnGetSelectedEnvIndex(IRibbonControl control)
        {
            // The index order must match the item order in the XML dropdown (Mocked, Sandbox,
            // Production). The comparison ignores case, and any name other than Mocked or
            // Production, including an unknown one, selects index 1.
            var env = OtsConfiguration.Current.Name;
            if (env.Equals("Mocked", StringComparison.OrdinalIgnoreCase)) return 0;
            if (env.Equals("Production", StringComparison.OrdinalIgnoreCase)) return 2;
            return 1; // Sandbox
        }

        /// <summary>
        /// Retrieves the customized label text for the Engine Status ribbon button.
        /// </summary>
        public string GetStatusLabel(IRibbonControl control)
        {
            // A null engine status, for example before any status check has completed, is shown as
            // Offline.
            var status = OtsContainer.GetRequiredService<DiagnosticManager>().EngineStatus;
            return status?.ToString() ?? "Offline";
        }

        /// <summary>
        /// Generates enriched information detailing execution plane health.
        /// </summary>
        public string GetStatusSupertip(IRibbonControl control)
        {
            // The same null status that shows Offline on the label gets its own explanatory
            // supertip here.
            var status = OtsContainer.GetRequiredService<DiagnosticManager>().EngineStatus;
            if (status == null)
            {
                return "Unable to retrieve the backend engine health state. The add-in might be completely disconnected.";
            }

            // The discard arm covers any enum value not listed and shows the value's name.
            return status.Value switch
            {
                StrategyEngineStatus.Stopped => "The backend execution engine has been explicitly halted. Core trading loops and automations are idle.",
                StrategyEngineStatus.Starting => "The core engine infrastructure is booting up, spinning execution routines, and allocating resources.",
                StrategyEngineStatus.Running => "The strategy engine cluster is fully connected, healthy, and processing low-latency financial telemetry.",
                StrategyEngineStatus.Stopping => "The strategy engine is actively processing a safe-shutdown queue, flushing buffers, and draining connections.",
                StrategyEngineStatus.Faulted => "CRITICAL: The strategy engine entered a faulted failure mode due to a fatal unhandled infrastructure exception.",
                StrategyEngineStatus.Empty => "The trading engine context is completely empty and uninitialized. No active workspace loaded.",
                _ => $"Current global engine infrastructure lifecycle state: {status}."
            };
        }
        /// <summary>
        /// Toggles the indicator button visibility based on current engine status.
        /// </summary>
        public bool GetStatusVisibility(IRibbonControl control)
        {
            // All five status buttons share the same label and differ only in icon. Their
            // conditions do not overlap, so at most one is visible: Grey for Empty or null, Blue
            // for Starting, Yellow for Stopping, Green for Running, Red for Faulted or Stopped.
            StrategyEngineStatus? status = OtsContainer.GetRequiredService<DiagnosticManager>().EngineStatus;

            return control.Id switch
            {
                "btnStatusGrey" => status == StrategyEngineStatus.Empty || status == null,
                "btnStatusBlue" => status == StrategyEngineStatus.Starting,
                "btnStatusYellow" => status == StrategyEngineStatus.Stopping,
                "btnStatusGreen" => status == StrategyEngineStatus.Running,
                "btnStatusRed" => status == StrategyEngineStatus.Faulted || status == StrategyEngineStatus.Stopped,
                _ => false
            };
        }

        /// <summary>
        /// Toggles the visibility of buttons based on connection status.
        /// </summary>
        public bool OnGetLoggedUserVisibility(IRibbonControl control)
        {
            // Exactly one of the two user buttons is visible at a time. Both show the same
            // OnGetUserText label and differ only by icon.
            bool isConnected = IsFullConnected(control);

            return control.Id switch
            {
                "btnLoggedUserConnected" => isConnected,
                "btnLoggedUserDisconnected" => !isConnected,
                _ => false
            };
        }

        /// <summary>
        /// Environment change with real-time login anchoring and risk protection.
        /// </summary>
        public void OnEnvChanged(IRibbonControl control, string selectedId, int selectedIndex)
        {
            // Only selectedIndex is used, and selectedId is ignored. An index outside 0 to 2 falls
            // back to Sandbox.
            string targetEnv = selectedIndex switch
            {
                0 => "Mocked",
                1 => "Sandbox",
                2 => "Production",
                _ => "Sandbox"
            };

            // IMPACT CHECK: Requests confirmation before destroying connection and state
            DialogResult confirmResult =
                OtsMessageBox.Show($"Are you sure you want to SWITCH the environment to '{targetEnv}'?\n\n" +
                                    "This protocol will instantly terminate your active session, disconnect streaming data channels, and flush live caches.",
                                    "Environment Transition Circuit Guard",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning);
            // By this point Office already shows the newly picked item. RefreshRibbon makes Office
            // call OnGetSelectedEnvIndex again, and that still reports the unchanged
            // configuration, so the dropdown snaps back.
            if (confirmResult != DialogResult.Yes)
            {
                RefreshRibbon(); // Restores selection to original environment
                return;
            }

            // The shutdown is awaited synchronously on the ribbon thread. RunSafe logs and absorbs
            // any failure, so the environment switch below goes ahead even if teardown threw.
            RunSafe(() =>
            {
                OtsContainer.GetRequiredService<OtsBootstrapper>().ShutdownAsync().GetAwaiter().GetResult();
            }, "Execute Environment Teardown Phase");

            // Switches the active environment configuration
            OtsConfiguration.SwitchEnvironment(targetEnv);
            // The endpoints are reloaded only after SwitchEnvironment has changed the
            // configuration, and the login window opens last, prefilled with the current user name
            // unless that name is the NotLoggedUser value.
            OtsContainer.GetRequiredService<DiagnosticManager>().Log("WARN", $"Infrastructure connection target successfully reconfigured to: {targetEnv}");

            // Hot-swaps the service endpoints to the new URLs without reloading the document
            OtsContainer.GetRequiredService<OtsBootstrapper>().ReloadServiceEndpoints();

            // Automatic evolution to login flow chamber post-switch
            OpenLoginFormContext(AuthService.LoggedUser == AuthService.NotLoggedUser ? string.Empty : AuthService.LoggedUser, targetEnv);
        }

        /// <summary>
        /// Triggers active connection verification.
        /// </summary>
        public void OnCheckStatusClick(IRibbonControl control)
        {
            // RunSafeAsync is async void, so this callback returns to Office at the first
            // incomplete await and the status arrives later. Any exception is logged instead of
            // reaching Excel.
            RunSafeAsync(async () =>
            {
                // The strategy engine resides in the Application plane (StrategyService).
                var session = OtsContainer.GetRequiredService<StrategyService>();
                // The status may be null; it is stored as is and, when null, shown as Offline or
                // Disconnected.
                var status = await session.GetEngineStatusAsync();
                // DiagnosticManager.EngineStatus is the shared value that GetStatusLabel,
                // GetStatusSupertip and GetStatusVisibility read, so it must be written before the
                // refresh.
                OtsContainer.GetRequiredService<DiagnosticManager>().EngineStatus = status;
                RefreshRibbon();
                // A null status is logged as Disconnected.
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("INFO", $"Engine Status: {status?.ToString() ?? "Disconnected"}.");
            }, "Status Check");
        }

        /// <summary>
        /// Helper method dedicated to Login Form evolution launch.
        /// </summary>
        private static void OpenLoginFormContext(string currentTrader, string targetEnv)
        {
            // Each call starts a new thread with its own modal loop. ShowDialog blocks only this
            // thread, not Excel. No static reference is kept for the login window, so a second
            // call opens a second window.
            Thread uiThread = new Thread(() =>
            {
                try
                {
                    // These WinForms settings are applied on the new thread before the form is
                    // built so that the form picks up the DPI mode, visual styles and text
                    // rendering.
                    System.Windows.Forms.Application.SetHighDpiMode(HighDpiMode.SystemAware);
                    System.Windows.Forms.Application.EnableVisualStyles();
                    System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                    using (LoginForm loginForm = new LoginForm(currentTrader))
                    {
                        loginForm.StartPosition = FormStartPosition.CenterScreen;
                        // Only the OK result is logged. The ribbon is refreshed after the dialog
                        // closes whatever the result, so the login, logout and user buttons
                        // reflect the current AuthService state.
                        if (loginForm.ShowDialog() == DialogResult.OK)
                        {
                            OtsContainer.GetRequiredService<DiagnosticManager>().Log("INFO", $"Successfully authenticated and synchronized with the environment: {targetEnv}");
                        }

                        RefreshRibbon();
                    }
                }
                catch (Exception winFormEx)
                {
                    // Any exception while building or showing the form is logged, and then the
                    // thread ends.
                    OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Login Form Thread crash: {winFormEx.Message}", winFormEx);
                }
            })
            {
                // As a background thread it does not keep the Excel process alive if Excel exits
                // while the window is open.
                IsBackground = true,
                Name = "Ots_Login_STA_Thread"
            };
            // WinForms windows need a single-threaded apartment, and the apartment state can only
            // be set before Start.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
        }

        /// <summary>
        /// Triggers floating Login Form.
        /// </summary>
        public void OnLoginClick(IRibbonControl control)
        {
            string targetEnv = OtsConfiguration.Current.Name;
            // The NotLoggedUser value is turned into an empty string so that the login form is not
            // prefilled with it.
            string currentTrader = AuthService.LoggedUser == AuthService.NotLoggedUser ? string.Empty : AuthService.LoggedUser;
            OpenLoginFormContext(currentTrader, targetEnv);
        }

        /// <summary>
        /// Logout: Disconnects WebSocket and logs out from server.
        /// </summary>
        public void OnLogoffClick(IRibbonControl control)
        {
            // The steps run in this order: the session is logged out, the WebSocket disconnect is
            // waited on synchronously, and the realtime caches are cleared. Clearing the caches
            // makes GetHedge return nothing, so the hedge labels fall back to their defaults after
            // the refresh.
            OtsContainer.GetRequiredService<AuthService>().Logout();
            OtsContainer.GetRequiredService<IWebSocketClient>().DisconnectAsync().GetAwaiter().GetResult();
            OtsContainer.GetRequiredService<RealtimeApiService>().ClearAll();

            OtsContainer.GetRequiredService<DiagnosticManager>().Log("INFO", "User logged off successfully.");
            RefreshRibbon();
            // The refresh above is only queued, so this message can be logged before the ribbon
            // has actually redrawn.
            OtsContainer.GetRequiredService<DiagnosticManager>().Log("INFO", "Session ended. Trading features disabled.");
        }

        public string OnGetUserText(IRibbonControl control)
        {
            // Shows whatever LoggedUser holds, upper-cased with the invariant culture, including
            // the NotLoggedUser value when no one is logged in.
            return AuthService.LoggedUser.ToUpperInvariant();
        }

        // --- LABELS ---

        public string GetHedgeTickerLabel(IRibbonControl control)
        {
            // GetHedge can return null, and each hedge label then shows a default: N/A for the
            // ticker and 0 for the numeric fields.
            var hedge = OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge();
            return $"Contract: {hedge?.Ticker ?? "N/A"}";
        }

        public string GetHedgeForwardPointsLabel(IRibbonControl control)
        {
            var hedge = OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge();
            // N2 uses the current culture. For example, 12.3456 shows as "Forward Points: 12.35",
            // with thousands separators for larger values.
            return $"Forward Points: {hedge?.ForwardPoints ?? 0:N2}";
        }

        public string GetHedgeLastTradePriceLabel(IRibbonControl control)
        {
            var hedge = OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge();
            // N3 keeps three decimals. For example, 5.1234 shows as "Last Trade: 5.123".
            return $"Last Trade: {hedge?.LastTradePrice ?? 0:N3}";
        }

        public string GetHedgeStatusLabel(IRibbonControl control)
        {
            var hedge = OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge();
            // Without hedge data the label is Waiting when fully connected and Disconnected
            // otherwise. GetHedgeStatusSupertip and GetHedgeStatusVisibility repeat this same
            // fallback and must stay in step with it.
            return hedge?.Status ?? (IsFullConnected(control) ? "Waiting" : "Disconnected");
        }

        public string GetHedgeStatusSupertip(IRibbonControl control)
        {
            // This uses the same status fallback as the label, so that the supertip and the
            // visible icon describe the same state.
            var status = OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge()?.Status ?? (IsFullConnected(control) ? "Waiting" : "Disconnected");

            // These arms match exactly and are case-sensitive, while GetHedgeStatusVisibility
            // compares ignoring case. Any other text gets the generic description at the bottom.
            return status switch
            {
                "Loading" => "The strategy is loading its initial parameter cache and structural data.",
                "Waiting" => "Connected to services. Waiting for the hedge instance initialization or next market tick.",
                "Disconnected" => "The Excel add-in is disconnected from the backend global trading services.",
                "Created" => "The strategy instance has been successfully created in the core engine memory.",
                "Paused" => "The engine execution is paused. Automated order routing is temporarily suspended.",
                "Mismatched" => "Warning: A data alignment mismatch has been detected between the Excel cache and the engine backend.",
                "Started" => "The hedging engine is actively running, evaluating spot BRL, and managing currency exposure.",
                "Completed" => "The strategy lifecycle is complete. Orders have been finalized.",
                "Stopping" => "A shutdown request was triggered. The engine is safely draining active state operations.",
                "LossLimitExceeded" => "CRITICAL: Operational loss limit breached. Automated safety hard-stop triggered.",
                "Stopped" => "The hedge engine has been explicitly stopped. Market risk tracking is inactive.",
                "StoppedByRecovery" => "Safety trigger: The strategy was stopped by the automated cluster recovery subsystem.",
                "Error" => "An infrastructure or runtime error occurred in the engine. Check core system logs.",
                _ => $"Current strategy operational context state: {status}."
            };
        }
        /// <summary>
        /// Toggles the hedge status button visibility based on the strategy life cycle state.
        /// </summary>
        public bool GetHedgeStatusVisibility(IRibbonControl control)
        {
            var hedge = OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge();
            // This is the same fallback as the label and supertip, so the synthetic Waiting and
            // Disconnected states show the Grey icon.
            string status = hedge?.Status ?? (IsFullConnected(control) ? "Waiting" : "Disconnected");

            // Each known status turns on exactly one of the five icons. A status that is not
            // listed in any arm hides all five, leaving only the other hedge labels.
            return control.Id switch
            {
                "btnHedgeStatusGrey" => status.Equals("Loading", StringComparison.OrdinalIgnoreCase) || status.Equals("Waiting", StringComparison.OrdinalIgnoreCase) || status.Equals("Disconnected", StringComparison.OrdinalIgnoreCase),
                "btnHedgeStatusBlue" => status.Equals("Created", StringComparison.OrdinalIgnoreCase),
                "btnHedgeStatusYellow" => status.Equals("Paused", StringComparison.OrdinalIgnoreCase) || status.Equals("Mismatched", StringComparison.OrdinalIgnoreCase),
                "btnHedgeStatusGreen" => status.Equals("Started", StringComparison.OrdinalIgnoreCase),
                "btnHedgeStatusRed" => status.Equals("Completed", StringComparison.OrdinalIgnoreCase) || status.Equals("Stopping", StringComparison.OrdinalIgnoreCase) || status.Equals("LossLimitExceeded", StringComparison.OrdinalIgnoreCase) || status.Equals("Stopped", StringComparison.OrdinalIgnoreCase) || status.Equals("StoppedByRecovery", StringComparison.OrdinalIgnoreCase) || status.Equals("Error", StringComparison.OrdinalIgnoreCase),
                _ => false
            };
        }

        public string GetHedgeSpotPriceLabel(IRibbonControl control)
        {
            var hedge = OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge();
            // Formatted to two decimals in the current culture; a missing hedge shows 0.00.
            return $"Spot Price: {hedge?.SpotPrice ?? 0:N2}";
        }

        public string GetHedgeExposureLabel(IRibbonControl control)
        {
            var hedge = OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge();
            // NetExposure is formatted the same way, for example -1500 shows as "USD Exposure:
            // -1,500.00" in an English culture.
            return $"USD Exposure: {hedge?.NetExposure ?? 0:N2}";
        }

        // --- ACTIONS ---

        /// <summary>
        /// Triggers a Global Emergency Panic Signal. This maps to a high-severity command 
        /// that cancels all active orders and flats out current active strategies across the entire portfolio.
        /// </summary>
        public void OnGlobalPanicClick(IRibbonControl control)
        {
            // Only an explicit Yes sends the command. No or closing the box does nothing.
            if (OtsMessageBox.Show("CRITICAL: Are you sure you want to execute a GLOBAL PANIC? This will emergency flat all open strategies and cancel ALL orders!",
                                    "Risk Management Guardrail",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Error) == DialogResult.Yes)
            {
                RunSafeAsync(async () =>
                {
                    var strategyService = OtsContainer.GetRequiredService<StrategyService>();
                    // Each command gets fresh tracking metadata: a version string, a new
                    // correlation value and the current UTC time.
                    var clientTracking = new ContractMetadata("1.0", CorrelationHelper.GetNew(), DateTime.UtcNow);
                    // The WARN entry is written only after the service call completes. A failure
                    // is logged by RunSafeAsync instead.
                    await strategyService.GlobalPanicAsync(new PanicGlobalCommand(clientTracking));
                    OtsContainer.GetRequiredService<DiagnosticManager>().Log("WARN", "Global panic signal transmitted successfully. Flattening matrix active.");
                }, "Global Emergency Panic Dispatch");
            }
        }

        public void OnPortfolioBoardClick(IRibbonControl control)
        {
            BoardDataManager.CreatePortfolioBoard();
        }

        public void OnPositionBoardClick(IRibbonControl control)
        {
            BoardDataManager.CreatePositionBoard();
        }

        public void OnStrategyBoardClick(IRibbonControl control)
        {
            BoardDataManager.CreateStrategyBoard();
        }

        /// <summary>
        /// This is the single-instance window pattern also used by the strategy workspace, order
        /// placement and log console: an open window is restored and activated, otherwise a new STA
        /// thread creates and runs one.
        /// </summary>
        public void OnCurrencyPricingClick(IRibbonControl control)
        {
            try
            {
                // The IsDisposed check also catches a form that has been disposed but whose field
                // has not been cleared yet.
                if (_currencyPricingForm != null && !_currencyPricingForm.IsDisposed)
                {
                    // The ribbon callback runs on a different thread from the form, so
                    // InvokeRequired is normally true. BeginInvoke posts the restore to the form's
                    // own message loop without waiting for it.
                    if (_currencyPricingForm.InvokeRequired)
                    {
                        _currencyPricingForm.BeginInvoke(new Action(() =>
                        {
                            if (_currencyPricingForm.WindowState == FormWindowState.Minimized) _currencyPricingForm.WindowState = FormWindowState.Normal;
                            _currencyPricingForm.BringToFront();
                            _currencyPricingForm.Activate();
                        }));
                    }
                    else
                    {
                        // Reached only when the caller is already on the form's thread, so the
                        // form can be touched directly.
                        if (_currencyPricingForm.WindowState == FormWindowState.Minimized) _currencyPricingForm.WindowState = FormWindowState.Normal;
                        _currencyPricingForm.BringToFront();
                        _currencyPricingForm.Activate();
                    }
                    return;
                }

                // The thread lives as long as the window: Application.Run below pumps messages
                // until the form closes, and then the thread exits.
                _currencyPricingUIThread = new Thread(() =>
                {
                    try
                    {
                        System.Windows.Forms.Application.SetHighDpiMode(HighDpiMode.SystemAware);
                        System.Windows.Forms.Application.EnableVisualStyles();
                        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                        _currencyPricingForm = new CurrencyPricingForm { StartPosition = FormStartPosition.CenterScreen };
                        // Clearing the field on close is what lets the next click create a new
                        // window instead of trying to activate a closed one.
                        _currencyPricingForm.FormClosed += (sender, e) => { _currencyPricingForm = null; };
                        // Application.Run blocks this thread and runs the form's message loop
                        // until the form closes.
                        System.Windows.Forms.Application.Run(_currencyPricingForm);
                    }
                    catch (Exception winFormEx)
                    {
                        OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Currency Pricing Cockpit Thread crash: {winFormEx.Message}", winFormEx);
                    }
                })
                {
                    IsBackground = true,
                    Name = "Ots_CurrencyPricing_STA_Thread"
                };

                _currencyPricingUIThread.SetApartmentState(ApartmentState.STA);
                _currencyPricingUIThread.Start();
            }
            catch (Exception ex)
            {
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Failed to spawn Currency Pricing UI thread: {ex.Message}", ex);
            }
        }

        public void OnConnectorBoardClick(IRibbonControl control)
        {
            BoardDataManager.CreateConnectorBoard();
        }

        public void OnStrategyClick(IRibbonControl control)
        {
            // Guid.Empty, meaning nothing was found, becomes null so that the workspace opens
            // without a preselected instance. If the workspace is already open, the id is not
            // passed on; the existing window is only brought forward.
            Guid strategyId = GetSelectedStrategyId();
            OpenStrategyWorkspaceContext(strategyId != Guid.Empty ? strategyId : null);
        }

        /// <summary>
        /// Helper method dedicated to global Strategy Workspace UI release to the operator.
        /// </summary>
        private static void OpenStrategyWorkspaceContext(Guid? instanceId)
        {
            // The instanceId is used only when a new window is created. The reuse branch below
            // ignores it.
            try
            {
                if (_strategyForm != null && !_strategyForm.IsDisposed)
                {
                    if (_strategyForm.InvokeRequired)
                    {
                        _strategyForm.BeginInvoke(new Action(() =>
                        {
                            if (_strategyForm.WindowState == FormWindowState.Minimized) _strategyForm.WindowState = FormWindowState.Normal;
                            _strategyForm.BringToFront();
                            _strategyForm.Activate();
                        }));
                    }
                    else
                    {
                        if (_strategyForm.WindowState == FormWindowState.Minimized) _strategyForm.WindowState = FormWindowState.Normal;
                        _strategyForm.BringToFront();
                        _strategyForm.Activate();
                    }
                    return;
                }

                _strategyUIThread = new Thread(() =>
                {
                    try
                    {
                        System.Windows.Forms.Application.SetHighDpiMode(HighDpiMode.SystemAware);
                        System.Windows.Forms.Application.EnableVisualStyles();
                        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                        // The lambda captures instanceId, so the form built on the new thread
                        // receives the value from this call.
                        _strategyForm = new StrategyWorkspaceForm(instanceId);
                        _strategyForm.FormClosed += (s, e) => { _strategyForm = null; };
                        System.Windows.Forms.Application.Run(_strategyForm);
                    }
                    catch (Exception winFormEx)
                    {
                        OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Strategy Workspace Thread crash: {winFormEx.Message}", winFormEx);
                    }
                })
                {
                    IsBackground = true,
                    Name = "Ots_StrategyWorkspace_STA_Thread"
                };
                _strategyUIThread.SetApartmentState(ApartmentState.STA);
                _strategyUIThread.Start();
            }
            catch (Exception ex)
            {
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Failed to spawn Strategy Workspace UI thread: {ex.Message}", ex);
            }
        }

        public void OnStopAllClick(IRibbonControl control)
        {
            // With no strategy id in the active cell or row, nothing is stopped; the workspace
            // opens instead so the user can pick an instance there.
            Guid instanceId = GetSelectedStrategyId();
            if (instanceId != Guid.Empty)
            {
                // Only Yes sends the stop command.
                if (OtsMessageBox.Show("Confirm immediate stop and flattening?", "HFT Safety", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    RunSafeAsync(async () =>
                    {
                        var strategyService = OtsContainer.GetRequiredService<StrategyService>();
                        var clientTracking = new ContractMetadata("1.0", CorrelationHelper.GetNew(), DateTime.UtcNow);

                        // The command carries the selected instance id and a reason text built
                        // from the current user name.
                        await strategyService.StopAllAsync(new PanicStrategyInstanceCommand(clientTracking, instanceId, $"{AuthService.LoggedUser} stopped all strategy instances."));
                    }, "Stop Instance");
                }
            }
            else
            {
                OpenStrategyWorkspaceContext(null);
            }
        }

        /// <summary>
        /// Identifies the strategy instance GUID from the active cell text or, failing that,
        /// from the first 15 columns of the active row.
        /// </summary>
        private static Guid GetSelectedStrategyId()
        {
            // Excel is reached through late-bound COM via dynamic. Any COM or parse error is
            // absorbed by the empty catch, and the method then returns Guid.Empty.
            Guid selectedId = default;
            try
            {
                dynamic app = ExcelDnaUtil.Application;
                dynamic activeCell = app.ActiveCell;
                // No active cell, for example when no workbook window is active, means there is
                // nothing to read.
                if (activeCell == null) return Guid.Empty;

                // 1. The active cell itself holds the identifier
                if (Guid.TryParse(activeCell.Text, out selectedId)) return selectedId;

                // 2. Scan the first 15 columns of the same row
                int row = activeCell.Row;
                // The scan covers columns A to O of the active row, and the first text that parses
                // as a GUID wins. Example: with the cursor on C5 holding a name, cells A5 to O5
                // are tried in order.
                for (int c = 1; c <= 15; c++)
                {
                    // Text is the displayed text, so a GUID hidden by a narrow column, shown as
                    // ####, does not parse.
                    if (Guid.TryParse((string)activeCell.Worksheet.Cells[row, c].Text, out Guid rowId)) return rowId;
                }
            }
            catch { }
            // Guid.Empty is the value callers treat as "nothing selected".
            return Guid.Empty;
        }

        public void OnOrderBoardClick(IRibbonControl control) => BoardDataManager.CreateOrderBoard();

        /// <summary>
        /// Creates and populates a fill board (Fill Ticket blotter) in the Excel workspace.
        /// </summary>
        public void OnFillBoardClick(IRibbonControl control)
        {
            BoardDataManager.CreateFillBoard();
        }

        /// <summary>
        /// Launches the interactive native order formulation dialog box (STA Thread) allowing traders to place new market/limit orders.
        /// </summary>
        public void OnNewOrderClick(IRibbonControl control)
        {
            try
            {
                if (_orderPlaceForm != null && !_orderPlaceForm.IsDisposed)
                {
                    if (_orderPlaceForm.InvokeRequired)
                    {
                        _orderPlaceForm.BeginInvoke(new Action(() =>
                        {
                            if (_orderPlaceForm.WindowState == FormWindowState.Minimized) _orderPlaceForm.WindowState = FormWindowState.Normal;
                            _orderPlaceForm.BringToFront();
                            _orderPlaceForm.Activate();
                        }));
                    }
                    else
                    {
                        if (_orderPlaceForm.WindowState == FormWindowState.Minimized) _orderPlaceForm.WindowState = FormWindowState.Normal;
                        _orderPlaceForm.BringToFront();
                        _orderPlaceForm.Activate();
                    }
                    return;
                }

                _orderPlaceUIThread = new Thread(() =>
                {
                    try
                    {
                        System.Windows.Forms.Application.SetHighDpiMode(HighDpiMode.SystemAware);
                        System.Windows.Forms.Application.EnableVisualStyles();
                        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                        _orderPlaceForm = new OrderPlaceForm { StartPosition = FormStartPosition.CenterScreen };
                        _orderPlaceForm.FormClosed += (sender, e) => { _orderPlaceForm = null; };
                        System.Windows.Forms.Application.Run(_orderPlaceForm);
                    }
                    catch (Exception winFormEx)
                    {
                        OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Order Placement Thread crash: {winFormEx.Message}", winFormEx);
                    }
                })
                {
                    IsBackground = true,
                    Name = "Ots_OrderPlace_STA_Thread"
                };

                _orderPlaceUIThread.SetApartmentState(ApartmentState.STA);
                _orderPlaceUIThread.Start();
            }
            catch (Exception ex)
            {
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Failed to spawn Order Placement UI thread: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Launches the native Modify/Cancel dialog box (tabbed window) to modify an active order or cancel it,
        /// using fast contextual detection of the OrderId at the current spreadsheet cell.
        /// </summary>
        public void OnModifyOrderClick(IRibbonControl control)
        {
            // Stays null when no id is found or no cached order matches, and the form then opens
            // for manual entry.
            OrderSummaryDto? selectedOrder = null;

            try
            {
                // 1. Attempts Contextual Detection (Fast Path), inside the try so that a detection
                // failure is logged below and the form still opens for manual entry.
                Guid orderId = GetSelectedOrderIdByCell();

                // Guid.Empty means detection found nothing, so the local order cache is not
                // searched.
                if (orderId != Guid.Empty)
                {
                    var realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();
                    var allOrders = realtimeApi.GetAllOrders();
                    // The lookup uses the locally cached orders; FirstOrDefault gives null when
                    // the id is not among them.
                    selectedOrder = allOrders.FirstOrDefault(o => o.OrderId == orderId);
                }
            }
            catch (ContextualOrderDetectionException ex)
            {
                // GetSelectedOrderIdByCell wraps its COM failures in this exception. It is logged
                // here, and the form still opens below.
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Order detection failed. Order: {ex.Strategy}, Row: {ex.RowNumber}", ex);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a service resolution error, is also logged, and the
                // form still opens.
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("CRITICAL", "Unexpected error in Modify Order flow.", ex);
            }

            // 2. Opens Modify/Cancel form (with background Validation or manual entry)
            OpenModifyCancelForm(selectedOrder);
        }

        /// <summary>
        /// Cancels an active order using AUTOMATIC CONTEXTUAL DETECTION (Zero-Modal Flow).
        /// If working on an order blotter, executes it directly with a single confirmation. As manual fallback,
        /// opens the tabbed ModifyCancel form.
        /// </summary>
        public void OnCancelOrderClick(IRibbonControl control)
        {
            // The Excel application object is obtained once and used for every cell read in this
            // handler.
            dynamic app = ExcelDnaUtil.Application;

            // 1. Capture full active cell reference under UI Main Thread (COM Safe)
            OrderSummaryDto? resolvedOrder = null;
            string contextualIdText = string.Empty;

            try
            {
                // Failures anywhere in this block are logged as a warning below, and resolvedOrder
                // then stays null, which leads to the manual form.
                dynamic activeCell = app.ActiveCell;
                dynamic? listObject = null;

                try
                {
                    // Reading ListObject is given its own try, so a failure there counts as "not
                    // in a table" instead of ending detection.
                    listObject = activeCell.ListObject;
                }
                catch
                {
                }

                if (listObject != null)
                {
                    // Inside a table: reads the first table column of the active row
                    int idColumn = listObject.Range.Column;
                    // Inside a table the id is read from the table's first column in the active
                    // row. Example: for a table spanning C2:H20 with the cursor on F7, cell C7 is
                    // read.
                    int row = activeCell.Row;
                    contextualIdText = activeCell.Worksheet.Cells[row, idColumn].Text;
                }
                else
                {
                    // Outside a table only the active cell itself is checked; the row is not
                    // scanned.
                    contextualIdText = activeCell.Text;
                }

                // Blank text is skipped before parsing, so an empty cell goes straight to the
                // manual fallback.
                if (!string.IsNullOrWhiteSpace(contextualIdText) && Guid.TryParse(contextualIdText, out Guid resolvedId))
                {
                    var realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();
                    // GetOrder can return null for an id that is not in the realtime cache, and
                    // that also leads to the manual form.
                    resolvedOrder = realtimeApi.GetOrder(resolvedId);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged only as a warning because the flow still has the manual
                // fallback.
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("WARN", "Contextual order detection failed.", ex);
            }

            // 2. Decision tree Zero-Modal Flow
            if (resolvedOrder != null)
            {
                // An inactive order is not sent for cancellation. Its details open in the form
                // instead, after a short status-bar note.
                if (!resolvedOrder.IsActive)
                {
                    SetTempStatus("Order is already inactive. Opening details...");
                    OpenModifyCancelForm(resolvedOrder);
                    return;
                }

                // An active order goes to a single confirmation and an immediate cancel.
                ExecuteQuickCancel(resolvedOrder);
            }
            else
            {
                // manual fallback if no contextual order is found
                OpenModifyCancelForm(null);
            }
        }

        /// <summary>
        /// Executes an immediate, single-click cancellation confirming the Contextual Order (Cancel Ribbon on Blotter).
        /// </summary>
        private static void ExecuteQuickCancel(OrderSummaryDto order)
        {
            // The ticker is looked up only to make the confirmation and status messages readable.
            var cacheSvc = OtsContainer.GetRequiredService<CacheDataService>();
            string ticker = cacheSvc.GetSymbolTicker(order.SymbolId);

            // The message shows the order's quantity and price exactly as stored, without extra
            // formatting.
            DialogResult confirm = OtsMessageBox.Show(
                $"You are about to CANCEL the order for {ticker} ({order.OrderQuantity} @ {order.OrderPrice}).\n\nConfirm immediate cancellation?",
                "Quick Cancel Guardrail",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);

            // Declining does not discard the selection: the tabbed form opens prefilled with the
            // same order.
            if (confirm != DialogResult.Yes)
            {
                // User declined: opens the tabbed window pre-filled with the order
                OpenModifyCancelForm(order);
                return;
            }

            RunSafeAsync(async () =>
            {
                // SetTempStatus queues its work onto Excel's main thread, so it can be called from
                // this asynchronous continuation.
                SetTempStatus($"Dispatching cancellation for {ticker}...");
                var handler = OtsContainer.GetRequiredService<OrderHandler>();
                var diag = OtsContainer.GetRequiredService<DiagnosticManager>();
                // The handler reports its outcome as text, and success is recognised only by a
                // leading "Success".
                string result = await handler.CancelOrderAsync(order.OrderId, order.VenueId, order.SymbolId, "Quick Cancel via Excel Ribbon");

                if (result.StartsWith("Success"))
                {
                    diag.Log("INFO", $"Quick Cancel: Order {order.OrderId} cancelled.");
                    // The success message stays for 4000 ms instead of the default 3000 ms.
                    SetTempStatus("Order cancelled successfully.", 4000);
                }
                else
                {
                    // Any result not starting with "Success" is logged and the form opens so the
                    // user can retry by hand.
                    diag.Log("ERROR", $"Quick Cancel Failed: {result}");
                    // On failure, opens the manual form so the operator can retry
                    OpenModifyCancelForm(order);
                }
            }, "Execute Quick Cancel");
        }

        /// <summary>
        /// Helper method dedicated to Modify/Cancel Form (STA Thread) evolution for the operator.
        /// </summary>
        private static void OpenModifyCancelForm(OrderSummaryDto? order)
        {
            // A spawn failure is logged rather than thrown back into the ribbon callback.
            try
            {
                // A second request reuses the open window and retargets it to the new order, which
                // may be null. The window lives on its own STA thread, so the calls are marshalled
                // there with BeginInvoke.
                var openForm = _orderModifyCancelForm;
                // The field is copied to a local so that the lambda below works on the same
                // instance even if FormClosed sets the field to null meanwhile.
                if (openForm != null && !openForm.IsDisposed)
                {
                    // BeginInvoke is used whatever the calling thread, because the form's handle
                    // belongs to its own STA thread. It posts the work without waiting.
                    openForm.BeginInvoke(new Action(() =>
                    {
                        if (openForm.WindowState == FormWindowState.Minimized) openForm.WindowState = FormWindowState.Normal;
                        // The open window is retargeted to the new order, which may be null and so
                        // clear the context, before it is shown.
                        openForm.UpdateOrderContext(order);
                        openForm.BringToFront();
                        openForm.Activate();
                    }));
                    return;
                }

                _orderModifyCancelUIThread = new Thread(() =>
                {
                    try
                    {
                        System.Windows.Forms.Application.SetHighDpiMode(HighDpiMode.SystemAware);
                        System.Windows.Forms.Application.EnableVisualStyles();
                        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                        // The first order, or null, is passed to the constructor. Later requests
                        // go through UpdateOrderContext instead.
                        _orderModifyCancelForm = new OrderModifyCancelForm(order) { StartPosition = FormStartPosition.CenterScreen };
                        _orderModifyCancelForm.FormClosed += (sender, e) => { _orderModifyCancelForm = null; };
                        System.Windows.Forms.Application.Run(_orderModifyCancelForm);
                    }
                    catch (Exception winFormEx)
                    {
                        OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Order Modify/Cancel Thread crash: {winFormEx.Message}", winFormEx);
                    }
                })
                {
                    IsBackground = true,
                    Name = "Ots_OrderModifyCancel_STA_Thread"
                };

                _orderModifyCancelUIThread.SetApartmentState(ApartmentState.STA);
                _orderModifyCancelUIThread.Start();
            }
            catch (Exception ex)
            {
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Failed to spawn Order Modify/Cancel UI thread: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Identifies the OrderId (Guid) at the active cell or, failing that, within the active row
        /// across the sheet's used columns, reading the row in a single COM call.
        /// </summary>
        private static Guid GetSelectedOrderIdByCell()
        {
            // Unlike the strategy lookup, any COM failure here is rethrown as
            // ContextualOrderDetectionException, which OnModifyOrderClick catches and logs.
            try
            {
                dynamic app = ExcelDnaUtil.Application;
                dynamic activeCell = app.ActiveCell;
                if (activeCell == null) return Guid.Empty;

                // 1. The active cell already contains an OrderId
                string? cellText = Convert.ToString(activeCell.Text);
                // Convert.ToString may return null, and TryParse then fails, so the row scan runs.
                if (Guid.TryParse(cellText, out Guid directGid))
                    return directGid;

                // 2. Reads the active row over the used column span
                dynamic worksheet = activeCell.Worksheet;
                int activeRow = activeCell.Row;
                dynamic usedRange = worksheet.UsedRange;
                // UsedRange bounds the scan. Example: UsedRange B3:K50 gives firstCol 2,
                // Columns.Count 10 and lastCol 11, so columns B to K of the active row are read.
                int firstCol = usedRange.Column;
                int lastCol = firstCol + usedRange.Columns.Count - 1;

                // ZERO COM ROUND-TRIP: Processes the row as an in-memory .NET array
                dynamic rowRange = worksheet.Range[worksheet.Cells[activeRow, firstCol], worksheet.Cells[activeRow, lastCol]];
                // A multi-cell range returns a one-based object[,] from Value2 in one COM call. A
                // one-column used range returns a single value, so this cast gives null and no
                // scan takes place.
                object?[,]? rowArray = rowRange.Value2 as object[,];

                if (rowArray != null)
                {
                    // The array has one row, so index [1, i] walks the columns from left to right,
                    // and the first parsable GUID wins.
                    for (int i = 1; i <= rowArray.GetLength(1); i++)
                    {
                        var cellVal = rowArray[1, i];
                        // Value2 holds raw values, so numbers and dates come back as doubles and
                        // never parse as GUIDs; only text cells can match.
                        if (cellVal != null && Guid.TryParse(cellVal.ToString(), out Guid gid))
                            return gid;
                    }
                }
            }
            catch (Exception ex)
            {
                // The strategy name SelectedCell and a null row are recorded so that the log entry
                // shows which detection path failed.
                throw new ContextualOrderDetectionException("A runtime error occurred while attempting to extract the Order ID via Selected Cell.", strategy: "SelectedCell", rowNumber: null, innerException: ex);
            }

            // Reached when the row has no GUID or the used range is a single column.
            return Guid.Empty;
        }

        /// <summary>
        /// Identifies the OrderId (Guid) in the active row of an Excel table through its 'OrderId' column header.
        /// </summary>
        private static Guid GetSelectedOrderIdByHeader()
        {
            // Looks for a column named exactly OrderId, using a case-sensitive string comparison,
            // in the table that holds the active cell, then reads that column in the active row.
            try
            {
                dynamic app = ExcelDnaUtil.Application;
                dynamic activeCell = app.ActiveCell;
                if (activeCell == null) return Guid.Empty;

                // Official ListObject Table: Strict validation by comparing in English
                dynamic listObject = activeCell.ListObject;

                if (listObject != null)
                {
                    foreach (dynamic header in listObject.ListColumns)
                    {
                        // For a matching column, the id cell is where the active row crosses the
                        // column's data body.
                        if (header.Name == "OrderId")
                        {
                            // The intersection is null when the active cell is in the header row
                            // or otherwise outside the column's data rows, so no id is taken from
                            // the header.
                            dynamic correspondingCell = app.Intersect(activeCell.EntireRow, header.DataBodyRange);
                            if (correspondingCell != null)
                            {
                                string? cellText = Convert.ToString(correspondingCell.Text);

                                if (!string.IsNullOrWhiteSpace(cellText) && Guid.TryParse(cellText, out Guid orderId))
                                {
                                    // The first OrderId column whose cell in the active row holds
                                    // a valid GUID provides the result.
                                    return orderId;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This path is recorded as TableHeader so that it can be told apart from the
                // selected-cell path in logs.
                throw new ContextualOrderDetectionException("A runtime error occurred while attempting to extract the Order ID via Table Headers.", strategy: "TableHeader", rowNumber: null, innerException: ex);
            }

            return Guid.Empty;
        }

        public void OnRefreshCacheClick(IRibbonControl control)
        {
            // The forced cache refresh (argument true) finishes before the WebSocket sync request
            // is sent. ConfigureAwait(false) keeps both continuations off Excel's thread.
            RunSafeAsync(async () =>
            {
                await OtsContainer.GetRequiredService<CacheDataService>().RefreshCacheIfNeededAsync(true).ConfigureAwait(false);
                await OtsContainer.GetRequiredService<IWebSocketClient>().RequestSync().ConfigureAwait(false);
            }, "Cache Refresh");
        }

        /// <summary>
        /// Launches the high-performance native log console window in a dedicated STA thread.
        /// </summary>
        public void OnShowDiagnosticsClick(IRibbonControl control)
        {
            // This follows the same single-instance window pattern as the currency pricing window.
            // The field is typed as Form, which is all this code needs.
            try
            {
                if (_logForm != null && !_logForm.IsDisposed)
                {
                    if (_logForm.InvokeRequired)
                    {
                        _logForm.BeginInvoke(new Action(() =>
                        {
                            if (_logForm.WindowState == FormWindowState.Minimized) _logForm.WindowState = FormWindowState.Normal;
                            _logForm.BringToFront();
                            _logForm.Activate();
                        }));
                    }
                    else
                    {
                        if (_logForm.WindowState == FormWindowState.Minimized) _logForm.WindowState = FormWindowState.Normal;
                        _logForm.BringToFront();
                        _logForm.Activate();
                    }
                    return;
                }

                _logUIThread = new Thread(() =>
                {
                    try
                    {
                        System.Windows.Forms.Application.SetHighDpiMode(HighDpiMode.SystemAware);
                        System.Windows.Forms.Application.EnableVisualStyles();
                        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                        _logForm = new LogForm();
                        _logForm.StartPosition = FormStartPosition.CenterScreen;
                        _logForm.FormClosed += (sender, e) => { _logForm = null; };
                        // Application.Run keeps the log console's message loop on this thread
                        // until the window closes.
                        System.Windows.Forms.Application.Run(_logForm);
                    }
                    catch (Exception winFormEx)
                    {
                        OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Log Console Thread crash: {winFormEx.Message}", winFormEx);
                    }
                })
                {
                    IsBackground = true,
                    Name = "Ots_LogConsole_STA_Thread"
                };

                _logUIThread.SetApartmentState(ApartmentState.STA);
                _logUIThread.Start();
            }
            catch (Exception ex)
            {
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Failed to spawn Log Console UI thread: {ex.Message}", ex);
            }
        }

        // --- AUXILIARIES ---

        /// <summary>
        /// Displays a temporary message in the Excel Status Bar and restores after a delay.
        /// </summary>
        private static void SetTempStatus(string message, int delayMs = 3000)
        {
            // Both the set and the reset run through QueueAsMacro, because the status bar must be
            // written from Excel's main thread, while callers may be on any thread.
            ExcelAsyncUtil.QueueAsMacro(() =>
            {
                dynamic app = ExcelDnaUtil.Application;
                // The app object captured here is reused by the reset lambda, which also runs on
                // the main thread.
                app.StatusBar = message;
                // The timer itself runs off the main thread, so the reset is queued back as
                // another macro after delayMs, 3000 ms by default.
                _ = Task.Delay(delayMs).ContinueWith(_ =>
                {
                    ExcelAsyncUtil.QueueAsMacro(() =>
                    {
                        // Setting StatusBar to false hands the status bar back to Excel's own
                        // messages.
                        app.StatusBar = false;
                    });
                });
            });
        }

        /// <summary>
        /// The synchronous wrapper: the caller continues after a failure, and the log entry
        /// includes the exception object.
        /// </summary>
        private static void RunSafe(Action action, string operationName)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Critical error in UI Operation '{operationName}': {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Async void lets it be started from void callbacks without awaiting. The caller regains
        /// control at the first incomplete await inside the action.
        /// </summary>
        private static async void RunSafeAsync(Func<Task> action, string operationName)
        {
            try
            {
                await action().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Only the exception message is written here, not the exception object.
                OtsContainer.GetRequiredService<DiagnosticManager>().Log("ERROR", $"Error in {operationName}: {ex.Message}");
            }
        }
    }
}
