namespace Ralmezo.OTS.Excel.Client.Forms
{
	public sealed partial class StrategyWorkspaceForm
	{
	}
}
