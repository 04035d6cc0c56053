namespace Ralmezo.OTS.Excel.Client.UI;

/// <summary>
/// The add-in's modal message box: the text, and Yes and No buttons, the one button set its
/// callers pass.
/// </summary>
public sealed class OtsMessageBox : Form
{
    private OtsMessageBox(string text, string caption, MessageBoxIcon icon)
    {
        Text = caption;
        Font = new Font("Segoe UI", 9F);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterScreen;
        MinimizeBox = MaximizeBox = false;
        ShowInTaskbar = false;
        TopMost = true;

        var message = new Label
        {
            Name = "lblText",
            Text = (icon is MessageBoxIcon.Warning or MessageBoxIcon.Error ? "⚠ " : string.Empty) + text,
            Location = new Point(16, 16)
        };
        message.Size = TextRenderer.MeasureText(message.Text, Font, new Size(460, 0), TextFormatFlags.WordBreak) + new Size(8, 8);
        Controls.Add(message);

        DialogResult[] results = [DialogResult.Yes, DialogResult.No];

        var textSize = message.Size;
        int width = Math.Max(textSize.Width + 32, results.Length * 88 + 24);
        int top = 16 + textSize.Height + 16;
        for (int i = 0; i < results.Length; i++)
        {
            var button = new Button
            {
                Name = "btn" + results[i],
                Text = results[i].ToString(),
                DialogResult = results[i],
                Size = new Size(80, 28),
                Location = new Point(width - (results.Length - i) * 88, top)
            };
            Controls.Add(button);
            if (i == 0) AcceptButton = button;
            if (results[i] == DialogResult.No) CancelButton = button;
        }
        ClientSize = new Size(width, top + 44);
    }

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        // A modal loop installs the WinForms synchronization context on the calling thread; the
        // caller's own context comes back afterwards, as it does after a system message box.
        var callerContext = SynchronizationContext.Current;
        try
        {
            using var box = new OtsMessageBox(text, caption, icon);
            return box.ShowDialog();
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(callerContext);
        }
    }
}
