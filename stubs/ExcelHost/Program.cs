// Stand-in for Excel (not available here): `ExcelHost <add-in dll>` loads the add-in and reads
// commands from standard input, one a line (see README).
using ExcelHost;

var addIn = args.Length > 0 ? args[0] : "Ralmezo.OTS.Excel.Client.dll";
var host = new Host(addIn, Console.WriteLine);
Console.WriteLine($"Excel stand-in ready: Book1, {host.Session.Application.ActiveSheet.Name}. Commands: ribbon, press <id>, select <id> <index>, goto [Sheet!]A1, <cell> <text or =formula>, sheet, sheets, wait <ms>, quit");

string? line;
while ((line = Console.ReadLine()) != null)
{
    host.Execute(line);
    if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase)) break;
}
if (line is null) host.Execute("quit");
