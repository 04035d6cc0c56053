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

    /// <summary>Shows the items' names in the combo, with the given member as each item's value.</summary>
    protected static void Bind(ComboBox combo, List<ComboDto> items, string valueMember)
    {
        combo.BindingContext ??= new BindingContext();
        combo.DataSource = null;
        combo.DisplayMember = nameof(ComboDto.Name);
        combo.ValueMember = valueMember;
        combo.DataSource = items;
    }

    protected override void OnLoad(EventArgs e)
    {
        // Mono's WindowsFormsSynchronizationContext posts every continuation to the first UI thread
        // it was created on, and new controls install it again; this window's own context sends
        // them to this window's thread instead.
        if (Type.GetType("Mono.Runtime") != null)
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new WindowSynchronizationContext(this));
        }
        base.OnLoad(e);
    }

    private sealed class WindowSynchronizationContext(Control window) : SynchronizationContext
    {
        /// <summary>A continuation that arrives after the window closed has no window left to update and is dropped.</summary>
        public override void Post(SendOrPostCallback d, object? state)
        {
            try
            {
                if (window.IsHandleCreated) window.BeginInvoke(d, state);
            }
            catch (InvalidOperationException)
            {
                // The window closed between the check and the call.
            }
        }

        public override void Send(SendOrPostCallback d, object? state) => window.Invoke(d, state);

        public override SynchronizationContext CreateCopy() => this;
    }
}
