/*
 * Drives the session through the hosted Excel's ribbon and forms. It covers startup state, login
 * with wrong and right credentials, the engine status check, hedge labels, cache refresh, the log
 * window, environment switching, logout and session expiry. Ribbon state is read as text from
 * Run("ribbon") and matched against "name: label=... enabled=... visible=..." fragments.
 * Asynchronous effects are polled with WaitUntil, and control state is read on the form's thread
 * through OnForm. Tests that change process-wide settings (the active environment, the expiry
 * minutes) put them back in finally blocks, so later tests again see the Mocked host and a
 * 60-minute session.
 */
using System.Reflection;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Excel.Client.Configuration;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;
using Ralmezo.OTS.Excel.WebSocket.Interfaces;
using Ralmezo.OTS.Excel.WebSocket.Services;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>The session jobs: start, log in and out, status, hedge labels, cache, logs, environments, expiry.</summary>
public sealed class SessionJobTests(ExcelFixture excel) : ExcelJobTest(excel)
{
    [Fact]
    public void StartShowsTheLoggedOutRibbonWithTheEngineStatus()
    {
        // RibbonAtStart comes from the fixture rather than a fresh Run("ribbon"), so the startup
        // state is checked no matter which tests ran earlier.
        var ribbon = Excel.RibbonAtStart;
        Assert.Contains("btnStatusGreen: label=\"Running\" enabled=True visible=True", ribbon);
        Assert.Contains("btnLogin: label=\"Log In\" enabled=True", ribbon);
        Assert.Contains("btnNewOrder: label=\"New Order\" enabled=False", ribbon);
        Assert.Contains("btnLoggedUserDisconnected: label=\"NOT LOGGED IN\" enabled=True visible=True", ribbon);
    }

    [Fact]
    public void LogInRefusesBadCredentialsThenStartsTheSession()
    {
        // Logging out first gives a known starting point, since an earlier test may have left a
        // session open.
        LogOut();
        Run("press btnLogin");
        var form = WaitForForm<LoginForm>();
        SubmitLogin(form, "trader1", "wrong");
        // The second argument is the failure text, showing whatever the label held when polling
        // gave up.
        Assert.True(WaitUntil(() => OnForm(form, () => Find<Label>(form, "lblMessage").Text) == "Auth Error: Invalid credentials (400)."),
            OnForm(form, () => Find<Label>(form, "lblMessage").Text));
        Assert.False(form.IsDisposed);

        // The same form is reused: a failed attempt leaves it open for another try.
        SubmitLogin(form, "trader1", "ots-pass-1");
        Assert.True(WaitUntil(() => form.IsDisposed && AuthService.IsAuthenticated));

        var cache = OtsContainer.GetRequiredService<CacheDataService>();
        // Sorting descending makes the check independent of cache order; "BINANCE" sorts above
        // "B3" because '3' sorts before 'I'.
        Assert.Equal(["BINANCE", "B3"], cache.GetCachedVenues().Select(v => v.Name).OrderByDescending(n => n).ToArray());
        Assert.Equal(6, cache.GetAllStrategyDefinitions().Count);
        Assert.NotEqual(Guid.Empty, cache.GetPortfolioId("ALPHA"));
        Assert.True(OtsContainer.GetRequiredService<IWebSocketClient>().IsConnected);
        // The ribbon updates after login completes, so the Log Out button is polled for.
        Assert.True(WaitUntil(() => Run("ribbon").Contains("btnLogoff: label=\"Log Out\" enabled=True")));
        var ribbon = Run("ribbon");
        Assert.Contains("btnLoggedUserConnected: label=\"TRADER1\" enabled=True visible=True", ribbon);
        Assert.Contains("btnNewOrder: label=\"New Order\" enabled=True", ribbon);
    }

    [Fact]
    public void VerifyStatusReadsTheHeartbeat()
    {
        // Clearing the status first means a Running value can only come from this press.
        Diagnostics.EngineStatus = null;
        Run("press btnCheck");
        Assert.True(WaitUntil(() => Diagnostics.EngineStatus == StrategyEngineStatus.Running));
        Assert.True(WaitUntil(() => Run("ribbon").Contains("btnStatusGreen: label=\"Running\" enabled=True visible=True")));
        Assert.Contains(Diagnostics.Entries, e => e.Message == "Engine Status: Running.");
    }

    [Fact]
    public void HedgeLabelsFollowTheHub()
    {
        LogIn();
        // The contract label arrives from the hub after login, so the ribbon is polled until it
        // appears.
        Assert.True(WaitUntil(() => Run("ribbon").Contains("lblHedgeTicker: label=\"Contract: WDOF27\"")));
        var ribbon = Run("ribbon");
        Assert.Contains("btnHedgeStatusGreen: label=\"Started\" enabled=True visible=True", ribbon);
        Assert.Contains("Forward Points: 12.50", ribbon);
        // A zero last-trade value must not be rendered as "Last Trade: 0.000".
        Assert.DoesNotContain("Last Trade: 0.000", ribbon);
    }

    [Fact]
    public void RefreshCacheReloadsReferenceData()
    {
        LogIn();
        var held = OtsContainer.GetRequiredService<CacheDataService>().GetAllStrategyInstances();
        int count = held.Count;
        // Sync entries are counted before the press, so the wait needs a new entry and is not
        // satisfied by the one written at login.
        int before = Diagnostics.Entries.Count(e => e.Message == "Static data cache synchronized with Host.");
        Run("press btnRefreshCache");
        Assert.True(WaitUntil(() => Diagnostics.Entries.Count(e => e.Message == "Static data cache synchronized with Host.") > before));
        Assert.NotEmpty(OtsContainer.GetRequiredService<CacheDataService>().GetCachedSymbols());
        // A list handed out before the refresh keeps what it held.
        Assert.Equal(count, held.Count);
    }

    [Fact]
    public async Task ConnectingAgainDisposesTheConnectionThatFailedToStart()
    {
        // A standalone client, separate from the container's session connection.
        var client = new WebSocketClient(OtsConfiguration.Current.SignalRUrl);
        await Assert.ThrowsAnyAsync<Exception>(() => client.ConnectAsync("not-a-token"));
        // NonPublic reads the private _hubConnection field: the connection created by the first
        // failed attempt.
        var failed = (HubConnection)NonPublic(client, "_hubConnection")!;
        await Assert.ThrowsAnyAsync<Exception>(() => client.ConnectAsync("not-a-token"));
        // A second attempt replaces that connection and disposes the old one, so starting the old
        // one now throws ObjectDisposedException.
        Assert.NotSame(failed, NonPublic(client, "_hubConnection"));
        await Assert.ThrowsAsync<ObjectDisposedException>(() => failed.StartAsync());
        await client.DisposeAsync();
    }

    [Fact]
    public void LogsWindowListsEntriesAsTheyCome()
    {
        Run("press btnShowDiagnostics");
        var form = WaitForForm<LogForm>();
        var list = Find<ListView>(form, "lstEntries");
        // The list may trail the log by one entry when first shown.
        Assert.True(WaitUntil(() => OnForm(form, () => list.Items.Count) >= Diagnostics.Entries.Count - 1));

        Diagnostics.Log("WARN", "entry written while the log window is open");
        // Column 2 of each row holds the entry's message.
        Assert.True(WaitUntil(() => OnForm(form, () => list.Items.Cast<ListViewItem>().Any(i => i.SubItems[2].Text == "entry written while the log window is open"))));
        OnForm(form, form.Close);
    }

    [Fact]
    public async Task SwitchingEnvironmentMovesTheSessionToItsHost()
    {
        // The environment changes only while logged out, as the ribbon allows.
        LogIn();
        // Run returns a notice instead of selecting while the combo is disabled.
        Assert.Contains("envCombo is disabled", Run("select envCombo 1"));
        LogOut();
        // Selecting blocks on a confirmation dialog, hence RunAsync; answering No leaves the
        // environment on Mocked.
        var declined = RunAsync("select envCombo 2");
        Answer(DialogResult.No);
        await declined;
        Assert.Equal("Mocked", OtsConfiguration.Current.Name);

        try
        {
            // Index 1 is Sandbox; switching points the cache service's HttpClient at port 5102.
            var switching = RunAsync("select envCombo 1");
            Answer(DialogResult.Yes);
            await switching;
            Assert.Equal("Sandbox", OtsConfiguration.Current.Name);
            var client = (System.Net.Http.HttpClient)NonPublic(OtsContainer.GetRequiredService<CacheDataService>(), "OtsHttpClient")!;
            Assert.Equal(5102, client.BaseAddress!.Port);

            // A switch opens the login form for the new host.
            var form = WaitForForm<LoginForm>();
            SubmitLogin(form, "trader1", "ots-pass-1");
            Assert.True(WaitUntil(() => form.IsDisposed && AuthService.IsAuthenticated));
            Assert.True(OtsContainer.GetRequiredService<IWebSocketClient>().IsConnected);
        }
        finally
        {
            // Always returns to Mocked (index 0), even after a failed assertion, and closes the
            // login form that this switch opens.
            LogOut();
            var back = RunAsync("select envCombo 0");
            Answer(DialogResult.Yes);
            await back;
            OnForm(WaitForForm<LoginForm>(), () => WaitForForm<LoginForm>().Close());
        }
        Assert.Equal("Mocked", OtsConfiguration.Current.Name);
    }

    [Fact]
    public void LogOutEndsTheSession()
    {
        LogIn();
        Run("press btnLogoff");
        // Logoff takes effect at once, so these checks run without waiting.
        Assert.False(AuthService.IsAuthenticated);
        Assert.False(OtsContainer.GetRequiredService<IWebSocketClient>().IsConnected);
        Assert.Null(OtsContainer.GetRequiredService<RealtimeApiService>().GetHedge());
        Assert.Contains("btnNewOrder: label=\"New Order\" enabled=False", Run("ribbon"));
    }

    [Fact]
    public void SessionExpiresWhenItsTimeIsUp()
    {
        LogOut();
        // The static expiry setting is written through reflection; with 0 minutes, the session
        // expires right after login.
        var minutes = typeof(OtsConfiguration).GetProperty(nameof(OtsConfiguration.SessionExpirationMinutes))!;
        minutes.SetValue(null, 0);
        try
        {
            // Draining earlier output means "SESSION EXPIRED" must come from this login.
            Excel.TakeOutput();
            Run("press btnLogin");
            var form = WaitForForm<LoginForm>();
            SubmitLogin(form, "trader1", "ots-pass-1");
            Assert.True(WaitUntil(() => form.IsDisposed));
            Assert.True(WaitUntil(() => !AuthService.IsAuthenticated));
            Assert.True(WaitUntil(() => Excel.TakeOutput().Contains("SESSION EXPIRED")));
            Assert.True(WaitUntil(() => Run("ribbon").Contains("btnLogin: label=\"Log In\" enabled=True")));
        }
        finally
        {
            // Restores the 60-minute expiry for the tests that follow.
            minutes.SetValue(null, 60);
        }
    }
}
