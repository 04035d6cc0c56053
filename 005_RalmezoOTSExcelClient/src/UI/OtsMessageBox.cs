namespace Ralmezo.OTS.Excel.Client.UI;

/// <summary>
/// The add-in's modal message box: the text, and one button per answer the buttons value allows.
/// </summary>
public sealed class OtsMessageBox : Form
{
    private OtsMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        Text = caption;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterScreen;
        MinimizeBox = MaximizeBox = false;
        TopMost = true;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Padding = new Padding(12);

        var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
        layout.Controls.Add(new Label
        {
            Text = (icon is MessageBoxIcon.Warning or MessageBoxIcon.Error ? "⚠ " : string.Empty) + text,
            AutoSize = true,
            MaximumSize = new Size(460, 0)
        });

        var answers = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Anchor = AnchorStyles.Right };
        DialogResult[] results = buttons switch
        {
            MessageBoxButtons.OKCancel => [DialogResult.Cancel, DialogResult.OK],
            MessageBoxButtons.YesNo => [DialogResult.No, DialogResult.Yes],
            MessageBoxButtons.YesNoCancel => [DialogResult.Cancel, DialogResult.No, DialogResult.Yes],
            MessageBoxButtons.RetryCancel => [DialogResult.Cancel, DialogResult.Retry],
            MessageBoxButtons.AbortRetryIgnore => [DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort],
            _ => [DialogResult.OK]
        };
        foreach (var result in results)
        {
            var button = new Button { Name = "btn" + result, Text = result.ToString(), DialogResult = result, AutoSize = true };
            answers.Controls.Add(button);
            if (result is DialogResult.Cancel or DialogResult.No) CancelButton = button;
        }
        layout.Controls.Add(answers);
        Controls.Add(layout);
    }

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        using var box = new OtsMessageBox(text, caption, buttons, icon);
        return box.ShowDialog();
    }
}
