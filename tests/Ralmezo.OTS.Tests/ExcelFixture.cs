using System.Reflection;

using Ralmezo.OTS.Excel.Client.Services;
using Ralmezo.OTS.Excel.Client.UI;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>
/// One Excel stand-in with the add-in loaded for all job tests (the add-in's session is static,
/// as in Excel), against the backend stand-in that test.sh starts.
/// </summary>
public sealed class ExcelFixture : IDisposable
{
    private readonly List<string> _output = new();

    public ExcelFixture()
    {
        var addIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ralmezo.OTS.Excel.Client.dll");
        Host = new global::ExcelHost.Host(addIn, line => { lock (_output) _output.Add(line); });

        // The ribbon as the start leaves it, once the heartbeat monitor that onLoad started has
        // answered (it polls every 15 seconds), or after 25 seconds.
        string ribbon = string.Empty;
        ExcelJobTest.WaitUntil(() =>
        {
            Host.Execute("ribbon");
            ribbon = TakeOutput();
            return ribbon.Contains("btnStatusGreen: label=\"Running\" enabled=True visible=True");
        }, 25000);
        RibbonAtStart = ribbon;
    }

    public global::ExcelHost.Host Host { get; }

    public string RibbonAtStart { get; }

    public string TakeOutput()
    {
        lock (_output)
        {
            var text = string.Join("\n", _output);
            _output.Clear();
            return text;
        }
    }

    public void Dispose() => Host.Execute("quit");
}

[CollectionDefinition("Excel")]
public sealed class ExcelCollection : ICollectionFixture<ExcelFixture>;

/// <summary>Drives the add-in as a person does: ribbon commands, cells, and the windows' own controls.</summary>
[Collection("Excel")]
public abstract class ExcelJobTest(ExcelFixture excel)
{
    protected ExcelFixture Excel { get; } = excel;

    /// <summary>Runs a host command and returns what Excel printed meanwhile.</summary>
    protected string Run(string command)
    {
        Excel.TakeOutput();
        Excel.Host.Execute(command);
        return Excel.TakeOutput();
    }

    /// <summary>For commands that open a modal window on Excel's thread: runs them in the background.</summary>
    protected Task RunAsync(string command) => Task.Run(() => Excel.Host.Execute(command));

    internal static bool WaitUntil(Func<bool> condition, int milliseconds = 15000)
    {
        var deadline = DateTime.UtcNow.AddMilliseconds(milliseconds);
        while (DateTime.UtcNow < deadline)
        {
            try
            {
                if (condition()) return true;
            }
            catch
            {
                // A window or value in the middle of changing: look again.
            }
            Thread.Sleep(100);
        }
        return condition();
    }

    protected static T WaitForForm<T>(Func<T, bool>? where = null) where T : Form
    {
        T? form = null;
        Assert.True(WaitUntil(() => (form = OpenForms<T>().FirstOrDefault(f => f.IsHandleCreated && f.Visible && (where == null || where(f)))) != null),
            $"{typeof(T).Name} did not open.");
        return form!;
    }

    protected static List<T> OpenForms<T>() where T : Form
    {
        lock (typeof(System.Windows.Forms.Application)) return System.Windows.Forms.Application.OpenForms.OfType<T>().ToList();
    }

    protected static TControl Find<TControl>(Form form, string name) where TControl : Control =>
        (TControl)form.Controls.Find(name, true).Single();

    /// <summary>Runs on the window's own thread, as its events do.</summary>
    protected static TResult OnForm<TResult>(Form form, Func<TResult> action) => (TResult)form.Invoke(action);

    protected static void OnForm(Form form, Action action) => form.Invoke(action);

    protected static void Click(Form form, string button) => OnForm(form, () => Find<Button>(form, button).PerformClick());

    /// <summary>For a button that opens a modal window: clicks it without waiting for the handler.</summary>
    protected static void ClickLater(Form form, string button) => form.BeginInvoke(new Action(() => Find<Button>(form, button).PerformClick()));

    /// <summary>Answers the add-in's message box with the given button.</summary>
    protected static void Answer(DialogResult answer) => Click(WaitForForm<OtsMessageBox>(), "btn" + answer);

    protected string Cell(string address)
    {
        var sheet = Excel.Host.Session.Application.ActiveSheet;
        var range = sheet.Range[address];
        return Excel.Host.Session.Invoke(() => sheet.At(range.Row, range.Column).Text);
    }

    /// <summary>Adds a sheet, activates it and selects A1, so a board lands on a clean sheet.</summary>
    protected void NewSheet(string name)
    {
        Excel.Host.Session.Invoke(() => Excel.Host.Session.Application.Workbook.Worksheets.Add().Name = name);
        Run("goto A1");
    }

    /// <summary>The shown text of a block of cells, a row a line, cells split by '|'.</summary>
    protected string Block(string from, int rows, int columns)
    {
        var sheet = Excel.Host.Session.Application.ActiveSheet;
        var start = sheet.Range[from];
        return Excel.Host.Session.Invoke(() => string.Join("\n", Enumerable.Range(0, rows).Select(r =>
            string.Join("|", Enumerable.Range(0, columns).Select(c => sheet.At(start.Row + r, start.Column + c).Text)))));
    }

    protected bool WaitForCell(string address, Func<string, bool> condition, int milliseconds = 15000) =>
        WaitUntil(() => condition(Cell(address)), milliseconds);

    protected static DiagnosticManager Diagnostics => Ralmezo.OTS.Excel.Client.Core.OtsContainer.GetRequiredService<DiagnosticManager>();

    protected void LogIn(string user = "trader1", string password = "ots-pass-1")
    {
        if (AuthService.IsAuthenticated) return;
        Run("press btnLogin");
        var form = WaitForForm<LoginForm>();
        SubmitLogin(form, user, password);
        Assert.True(WaitUntil(() => AuthService.IsAuthenticated && form.IsDisposed),
            "The login did not complete: " + string.Join(" | ", Diagnostics.Entries.Skip(Diagnostics.Entries.Count - 6).Select(e => $"{e.Level} {e.Message} {e.Exception?.GetBaseException().Message}")));
    }

    /// <summary>Types the credentials into the login window and presses its Log In button.</summary>
    protected static void SubmitLogin(LoginForm form, string user, string password)
    {
        OnForm(form, () =>
        {
            Find<TextBox>(form, "txtUser").Text = user;
            Find<TextBox>(form, "txtPassword").Text = password;
        });
        Click(form, "btnLogin");
    }

    protected void LogOut()
    {
        if (AuthService.IsAuthenticated) Run("press btnLogoff");
    }

    protected static object? NonPublic(object target, string member) =>
        (object?)target.GetType().GetProperty(member, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)?.GetValue(target)
        ?? target.GetType().GetField(member, BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(target);
}
