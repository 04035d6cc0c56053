namespace Ralmezo.OTS.Excel.Client.Forms;

/// <summary>
/// Base of the add-in's floating windows, so they share one look. Each window runs its own
/// message loop on its own STA thread, and awaits in its handlers resume on that thread.
/// </summary>
public class OtsBaseForm : Form
{
    public OtsBaseForm()
    {
        Font = new Font("Segoe UI", 9F);
        StartPosition = FormStartPosition.CenterScreen;
        ShowIcon = false;
    }

    protected override void OnLoad(EventArgs e)
    {
        // Mono's WindowsFormsSynchronizationContext posts every continuation to the first UI thread
        // it was created on; this window's own context sends them to this window's thread instead.
        if (Type.GetType("Mono.Runtime") != null)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowSynchronizationContext(this));
        }
        base.OnLoad(e);
    }

    private sealed class WindowSynchronizationContext(Control window) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => window.BeginInvoke(d, state);

        public override void Send(SendOrPostCallback d, object? state) => window.Invoke(d, state);

        public override SynchronizationContext CreateCopy() => this;
    }
}
