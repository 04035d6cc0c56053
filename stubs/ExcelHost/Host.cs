// Stand-in for Excel (not available here): loads the add-in as Excel does (functions, AutoOpen,
// ribbon and its callbacks) and takes a person's commands, one a line, on Excel's main thread.
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using ExcelDna.Integration;
using ExcelDna.Integration.CustomUI;
using ExcelDna.Integration.Internal;

namespace ExcelHost;

public sealed class Host : IRibbonUI
{
    private readonly List<IExcelAddIn> _addIns = new();
    private ExcelRibbon? _ribbon;
    private XElement? _ribbonXml;

    public Host(string addInPath, Action<string> output)
    {
        Session = new ExcelSession(Path.GetFullPath(addInPath)) { Output = output };
        var assembly = Assembly.LoadFrom(Session.AddInPath);
        Session.Invoke(() =>
        {
            Session.RegisterFunctions(assembly);
            foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && typeof(IExcelAddIn).IsAssignableFrom(t)))
            {
                var addIn = (IExcelAddIn)Activator.CreateInstance(type)!;
                addIn.AutoOpen();
                _addIns.Add(addIn);
            }

            var ribbonType = assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(ExcelRibbon).IsAssignableFrom(t));
            if (ribbonType != null)
            {
                _ribbon = (ExcelRibbon)Activator.CreateInstance(ribbonType)!;
                _ribbonXml = XElement.Parse(_ribbon.GetCustomUI("Microsoft.Excel.Workbook"));
                var onLoad = _ribbonXml.Attribute("onLoad")?.Value;
                if (onLoad != null) Callback(onLoad, this);
                Refresh();
            }
        });
    }

    public ExcelSession Session { get; }

    /// <summary>Runs one command line on Excel's main thread and waits for it.</summary>
    public void Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        var parts = line.Split(new[] { ' ' }, 2);
        string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;

        switch (verb.ToLowerInvariant())
        {
            case "wait":
                Thread.Sleep(int.Parse(rest));
                return;
            case "quit":
                // Quit runs every add-in's AutoClose here, unlike Excel, where Excel-DNA calls
                // AutoClose only when the add-in is removed through the Add-Ins dialog and not
                // when Excel shuts down.
                Session.Invoke(() => _addIns.ForEach(a => a.AutoClose()));
                return;
        }

        Session.Invoke(() =>
        {
            try
            {
                switch (verb.ToLowerInvariant())
                {
                    case "ribbon": Session.Output(DescribeRibbon()); break;
                    case "press":
                        var button = Control(rest);
                        // Only the control is passed and only its enabled state is checked,
                        // whereas Excel calls a toggleButton or checkBox onAction with the new
                        // pressed state as a second argument and offers no hidden control to
                        // click.
                        if (Enabled(button)) Callback(button.Attribute("onAction")!.Value, new RibbonControl(rest));
                        break;
                    case "select":
                        var args = rest.Split(' ');
                        var dropDown = Control(args[0]);
                        // Only static item children count here, whereas Excel can also build a
                        // drop-down's items from its getItemCount and getItemID callbacks.
                        var items = dropDown.Elements().Where(e => e.Name.LocalName == "item").ToList();
                        int index = int.Parse(args[1]);
                        if (Enabled(dropDown)) Callback(dropDown.Attribute("onAction")!.Value, new RibbonControl(args[0]), items[index].Attribute("id")!.Value, index);
                        break;
                    case "goto": Goto(rest); break;
                    case "sheet": Session.Output(Session.Describe(Session.Application.ActiveSheet).TrimEnd()); break;
                    case "sheets": Session.Output(string.Join(Environment.NewLine, Session.Application.Workbook.Worksheets.Select(s => (s == Session.Application.ActiveSheet ? "* " : "  ") + s.Name))); break;
                    default:
                        var address = Address(verb);
                        Session.Enter(address.Sheet.At(address.Row, address.Column), rest);
                        break;
                }
            }
            catch (Exception ex)
            {
                Session.Output($"error: {ex.GetBaseException().Message}");
            }
        });
    }

    private (Worksheet Sheet, int Row, int Column) Address(string text)
    {
        var sheet = Session.Application.ActiveSheet;
        if (text.Contains("!"))
        {
            var split = text.Split('!');
            sheet = Session.Application.Workbook.Worksheets[split[0]];
            text = split[1];
        }
        var range = sheet.Range[text];
        return (sheet, range.Row, range.Column);
    }

    private void Goto(string text)
    {
        var (sheet, row, column) = Address(text);
        sheet.Activate();
        sheet.Select(row, column);
    }

    // ------------------------------------------------------------------ ribbon

    public void Invalidate() => Refresh();

    /// <summary>
    /// Only buttons, drop-downs, toggle buttons and check boxes that have an id are found, so other
    /// control kinds Excel supports cannot be listed or used here.
    /// </summary>
    private IEnumerable<XElement> Controls() =>
        _ribbonXml?.Descendants().Where(e => e.Attribute("id") != null && e.Name.LocalName is "button" or "dropDown" or "toggleButton" or "checkBox")
        ?? Enumerable.Empty<XElement>();

    private XElement Control(string id) => Controls().FirstOrDefault(e => e.Attribute("id")!.Value == id)
        ?? throw new ArgumentException($"No ribbon control '{id}'.");

    /// <summary>A control's property from its get callback, else its attribute, else the fallback.</summary>
    private string Get(XElement element, string name, string fallback) => element.Attribute("get" + name) is { } callback
        ? Convert.ToString(Callback(callback.Value, new RibbonControl(element.Attribute("id")!.Value)))!
        : element.Attribute(name.ToLowerInvariant())?.Value ?? fallback;

    /// <summary>Excel runs no action of a disabled control; the command says so and calls nothing.</summary>
    private bool Enabled(XElement control)
    {
        if (bool.Parse(Get(control, "Enabled", "True"))) return true;
        Session.Output($"{control.Attribute("id")!.Value} is disabled");
        return false;
    }

    private string State(XElement element)
    {
        var id = element.Attribute("id")!.Value;
        var text = $"{id}: label=\"{Get(element, "Label", "")}\" enabled={Get(element, "Enabled", "True")} visible={Get(element, "Visible", "True")}";
        return element.Attribute("getSelectedItemIndex") is { } selected ? text + $" selected={Callback(selected.Value, new RibbonControl(id))}" : text;
    }

    /// <summary>Re-reads every control's callbacks, as Excel does when the ribbon is invalidated.</summary>
    private void Refresh()
    {
        foreach (var element in Controls()) State(element);
    }

    private string DescribeRibbon()
    {
        var text = new StringBuilder();
        foreach (var group in _ribbonXml!.Descendants().Where(e => e.Name.LocalName == "group"))
        {
            text.AppendLine($"[{group.Attribute("label")?.Value}]");
            foreach (var element in group.Descendants().Where(e => Controls().Contains(e))) text.AppendLine("  " + State(element));
        }
        return text.ToString().TrimEnd();
    }

    private object? Callback(string name, params object[] args)
    {
        var method = _ribbon!.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance)
            ?? throw new MissingMethodException(_ribbon.GetType().Name, name);
        try
        {
            return method.Invoke(_ribbon, args);
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException!;
        }
    }

    private sealed class RibbonControl(string id) : IRibbonControl
    {
        public string Id { get; } = id;
    }
}
