/*
 * A login dialog that passes the trader's name and password to OtsBootstrapper.InitializeAsync.
 * The form closes with DialogResult.OK only after that call succeeds and the heartbeat monitor has
 * been started. On failure the returned error is shown in red and the buttons come back for
 * another try.
 */
using Ralmezo.OTS.Excel.Client.Configuration;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Forms;

namespace Ralmezo.OTS.Excel.Client.UI;

/// <summary>
/// Asks for the trader's credentials and runs the session start (login, cache warm, hub sync).
/// A failure is shown and the form stays open; success starts the heartbeat monitor and closes
/// the form with DialogResult.OK.
/// </summary>
public sealed class LoginForm : OtsBaseForm
{
    private readonly TextBox txtUser = new() { Name = "txtUser", Width = 240 };
    private readonly TextBox txtPassword = new() { Name = "txtPassword", Width = 240, UseSystemPasswordChar = true };
    private readonly Button btnLogin = new() { Name = "btnLogin", Text = "Log In", AutoSize = true };
    private readonly Button btnCancel = new() { Name = "btnCancel", Text = "Cancel", AutoSize = true, DialogResult = DialogResult.Cancel };
    private readonly Label lblMessage = new() { Name = "lblMessage", AutoSize = true, MaximumSize = new Size(340, 0), ForeColor = Color.DarkRed };

    /// <summary>
    /// The current trader's name is prefilled. The Shown handler then puts focus on the password,
    /// or on the user name when it is empty.
    /// </summary>
    public LoginForm(string currentTrader)
    {
        Text = $"Ralmezo OTS - Log In ({OtsConfiguration.Current.Name})";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Padding = new Padding(12);
        // Enter triggers Log In. Esc triggers Cancel, which closes the dialog with
        // DialogResult.Cancel.
        AcceptButton = btnLogin;
        CancelButton = btnCancel;
        txtUser.Text = currentTrader;

        var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
        layout.Controls.Add(new Label { Text = "User:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
        layout.Controls.Add(txtUser, 1, 0);
        layout.Controls.Add(new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
        layout.Controls.Add(txtPassword, 1, 1);
        layout.Controls.Add(lblMessage, 0, 2);
        layout.SetColumnSpan(lblMessage, 2);
        var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
        buttons.Controls.Add(btnCancel);
        buttons.Controls.Add(btnLogin);
        layout.Controls.Add(buttons, 0, 3);
        layout.SetColumnSpan(buttons, 2);
        Controls.Add(layout);

        btnLogin.Click += BtnLogin_Click;
        Shown += (s, e) => (string.IsNullOrEmpty(txtUser.Text) ? txtUser : txtPassword).Focus();
    }

    private async void BtnLogin_Click(object? sender, EventArgs e)
    {
        // Both buttons are disabled during the attempt, so the dialog can neither send a second
        // login nor be cancelled mid-attempt.
        btnLogin.Enabled = btnCancel.Enabled = false;
        lblMessage.ForeColor = Color.DimGray;
        lblMessage.Text = "Connecting...";
        try
        {
            var bootstrapper = OtsContainer.GetRequiredService<OtsBootstrapper>();
            // The user name is trimmed, but the password is sent exactly as typed.
            var (success, error) = await bootstrapper.InitializeAsync(txtUser.Text.Trim(), txtPassword.Text);
            if (!success)
            {
                lblMessage.ForeColor = Color.DarkRed;
                lblMessage.Text = error;
                return;
            }

            // The heartbeat monitor starts only after a successful initialization and before the
            // dialog closes.
            bootstrapper.StartHeartbeatMonitor();
            DialogResult = DialogResult.OK;
            Close();
        }
        finally
        {
            // Close may already have disposed the form, so the buttons are touched only while it
            // still exists.
            if (!IsDisposed) btnLogin.Enabled = btnCancel.Enabled = true;
        }
    }
}
