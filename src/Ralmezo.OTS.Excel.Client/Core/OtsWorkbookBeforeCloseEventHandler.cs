/*
 * Handler shape for workbook closing: the workbook and a by-reference cancel flag.
 */
namespace Ralmezo.OTS.Excel.Client.Core;

public delegate void OtsWorkbookBeforeCloseEventHandler(
		object wb,
		ref bool cancel);
