namespace Ralmezo.OTS.Excel.Client.Forms;

/// <summary>
/// Base of the add-in's floating windows, so they share one look.
/// </summary>
public class OtsBaseForm : Form
{
    public OtsBaseForm()
    {
        Font = new Font("Segoe UI", 9F);
        StartPosition = FormStartPosition.CenterScreen;
        ShowIcon = false;
    }
}
