// Stand-in for Excel itself (not available here): one main thread, one workbook held in memory,
// formula evaluation of the registered worksheet functions, async calls and observed topics.
// The add-in reaches the object model (Application, Workbook, Worksheet, Range) through dynamic.
using System.Collections.Concurrent;
using System.Dynamic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace ExcelDna.Integration.Internal
{
    public sealed class ExcelSession
    {
        private static ExcelSession? _current;
        public static ExcelSession Current => _current ?? throw new InvalidOperationException("No Excel session is running.");

        private readonly BlockingCollection<Action> _queue = new();
        private readonly Dictionary<string, MethodInfo> _functions = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Topic> _topics = new();
        private readonly Dictionary<string, RunState> _runs = new();
        private readonly Thread _mainThread;
        private Cell? _caller;
        private int _depth;

        public ExcelSession(string addInPath)
        {
            AddInPath = addInPath;
            Application = new Application(this);
            _current = this;
            _mainThread = new Thread(() =>
            {
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    try { action(); }
                    catch (Exception ex) { Output($"macro failed: {ex.GetBaseException().Message}"); }
                }
            }) { IsBackground = true, Name = "Excel main thread" };
            _mainThread.SetApartmentState(ApartmentState.STA);
            _mainThread.Start();
        }

        public string AddInPath { get; }
        public Application Application { get; }

        /// <summary>Where the session prints what a person would see change (status bar, failures).</summary>
        public Action<string> Output { get; set; } = Console.WriteLine;

        public bool IsMainThread => Thread.CurrentThread == _mainThread;

        /// <summary>Queues work on Excel's main thread, after what is already queued.</summary>
        public void Post(Action action) => _queue.Add(action);

        /// <summary>Runs work on the main thread and waits for it (directly when already there).</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsMainThread) return func();
            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception ex) { done.SetException(ex); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        public void RegisterFunctions(Assembly assembly)
        {
            foreach (var method in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
            {
                var attribute = method.GetCustomAttribute<ExcelFunctionAttribute>();
                if (attribute != null) _functions[attribute.Name ?? method.Name] = method;
            }
        }

        public static string TopicKey(string name, object parameters)
        {
            var parts = parameters is System.Collections.IEnumerable list && parameters is not string
                ? list.Cast<object?>().Select(p => p?.ToString() ?? "")
                : new[] { parameters?.ToString() ?? "" };
            return name + "(" + string.Join("\u001f", parts) + ")";
        }

        // ---------------------------------------------------------------- cells

        /// <summary>Enters text into a cell as a person types it: '=' starts a formula.</summary>
        public void Enter(Cell cell, string? text)
        {
            // Only this cell's own spill is cleared, so typing into a cell that another formula
            // spills into leaves that spill in place here, where Excel turns the spilling formula
            // into #SPILL!.
            ClearSpill(cell);
            Detach(cell);
            if (text != null && text.StartsWith("=") && text.Length > 1)
            {
                cell.Formula = text;
                Evaluate(cell);
            }
            else
            {
                cell.Formula = null;
                cell.Value = ParseConstant(text);
                Changed(cell);
            }
            DisposeIdleTopics();
        }

        public static object? ParseConstant(string? text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            if (text!.Equals("TRUE", StringComparison.OrdinalIgnoreCase)) return true;
            if (text.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) return false;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : text;
        }

        /// <summary>Writes a value into a cell (not a formula) and recalculates what depends on it.</summary>
        public void SetCellValue(Cell cell, object? value)
        {
            ClearSpill(cell);
            Detach(cell);
            cell.Formula = null;
            cell.Value = ToCellValue(value);
            Changed(cell);
            DisposeIdleTopics();
        }

        public void Evaluate(Cell cell)
        {
            // Once more than 32 evaluations and recalculations are nested, the formula is skipped
            // and keeps its old value; Excel instead reports a circular reference.
            if (cell.Formula == null || _depth > 32) return;
            Detach(cell);
            var previousCaller = _caller;
            _caller = cell;
            _depth++;
            object? result;
            try
            {
                var expression = new FormulaParser(cell.Formula.Substring(1)).ParseAll();
                cell.Precedents = expression.References().ToList();
                result = EvaluateExpression(expression, null);
                if (result is Cell referenced) result = referenced.Value;
            }
            catch (FormulaException ex)
            {
                result = ex.Error;
            }
            catch (Exception ex)
            {
                Output($"{cell.Address}: {ex.GetBaseException().Message}");
                result = ExcelError.ExcelErrorValue;
            }
            finally
            {
                _caller = previousCaller;
                _depth--;
            }

            Spill(cell, result);
        }

        private void Spill(Cell cell, object? result)
        {
            var sheet = cell.Sheet;
            if (result is object[,] array)
            {
                int rows = array.GetLength(0), columns = array.GetLength(1);
                var blocked = Enumerable.Range(0, rows).SelectMany(r => Enumerable.Range(0, columns).Select(c => (r, c)))
                    .Where(p => p != (0, 0))
                    .Select(p => sheet.Find(cell.Row + p.r, cell.Column + p.c))
                    .Any(other => other != null && other.SpillParent != cell && (other.Formula != null || other.Value != null));
                if (blocked)
                {
                    ClearSpill(cell);
                    // The blocked result is the text #SPILL!, not an ExcelError, so functions
                    // reading the cell get a string; in Excel it is an error value.
                    cell.Value = "#SPILL!";
                    Changed(cell);
                    return;
                }

                var old = cell.Spilled.ToList();
                cell.Spilled.Clear();
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        var target = r == 0 && c == 0 ? cell : sheet.At(cell.Row + r, cell.Column + c);
                        if (target != cell)
                        {
                            target.SpillParent = cell;
                            cell.Spilled.Add(target);
                        }
                        target.Value = ToCellValue(array[r, c]);
                    }
                }
                foreach (var stale in old.Where(o => !cell.Spilled.Contains(o)))
                {
                    stale.SpillParent = null;
                    stale.Value = null;
                }
                cell.SpillRows = rows;
                cell.SpillColumns = columns;
                Changed(cell);
                foreach (var spilled in cell.Spilled) Changed(spilled);
                return;
            }

            ClearSpill(cell);
            cell.Value = ToCellValue(result);
            Changed(cell);
        }

        private void ClearSpill(Cell cell)
        {
            foreach (var spilled in cell.Spilled)
            {
                spilled.SpillParent = null;
                spilled.Value = null;
                Changed(spilled);
            }
            cell.Spilled.Clear();
            cell.SpillRows = cell.SpillColumns = 0;
        }

        /// <summary>Recalculates the formulas that read a cell whose value changed.</summary>
        private void Changed(Cell changed)
        {
            if (_depth > 32) return;
            // Only formulas on the changed cell's own sheet are searched, so a formula on another
            // sheet that refers here is not recalculated, as it would be in Excel.
            var dependents = changed.Sheet.AllCells.Where(c => c.Formula != null && c != changed &&
                c.Precedents.Any(p => (p.Sheet == null || p.Sheet == changed.Sheet.Name) && p.Row == changed.Row && p.Column == changed.Column)).ToList();
            _depth++;
            try
            {
                foreach (var dependent in dependents) Evaluate(dependent);
            }
            finally
            {
                _depth--;
            }
        }

        public static object? ToCellValue(object? value) => value switch
        {
            null or ExcelEmpty or ExcelMissing => null,
            string or bool or double or ExcelError => value,
            DateTime d => d.ToOADate(),
            sbyte or byte or short or ushort or int or uint or long or ulong or float or decimal => System.Convert.ToDouble(value, CultureInfo.InvariantCulture),
            _ => ExcelError.ExcelErrorValue
        };

        // ---------------------------------------------------------------- formulas

        private object? EvaluateExpression(Expression expression, ParameterInfo? parameter)
        {
            switch (expression)
            {
                case Constant constant:
                    return constant.Value;
                case Reference reference:
                    var cell = (reference.Sheet == null ? _caller!.Sheet : Application.Workbook.Sheet(reference.Sheet)).At(reference.Row, reference.Column);
                    if (parameter?.GetCustomAttribute<ExcelArgumentAttribute>()?.AllowReference == true) return cell.Reference;
                    return cell;
                case Call call:
                    if (!_functions.TryGetValue(call.Name, out var method)) throw new FormulaException(ExcelError.ExcelErrorName);
                    var parameters = method.GetParameters();
                    var arguments = new object?[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        var argument = i < call.Arguments.Count ? EvaluateExpression(call.Arguments[i], parameters[i]) : ExcelMissing.Value;
                        arguments[i] = Convert(argument, parameters[i].ParameterType);
                    }
                    try
                    {
                        return method.Invoke(null, arguments);
                    }
                    catch (TargetInvocationException ex)
                    {
                        Output($"{call.Name}: {ex.InnerException?.Message}");
                        return ExcelError.ExcelErrorValue;
                    }
                default:
                    throw new FormulaException(ExcelError.ExcelErrorValue);
            }
        }

        /// <summary>Converts an argument as Excel does for the parameter's type.</summary>
        private static object? Convert(object? argument, Type type)
        {
            if (argument is ExcelReference) return argument;
            var value = argument is Cell cell ? cell.Value ?? (object)ExcelEmpty.Value : argument;
            if (type == typeof(object)) return value ?? ExcelEmpty.Value;
            if (value is ExcelError error) throw new FormulaException(error);
            bool blank = value is ExcelEmpty or ExcelMissing or null;
            if (type == typeof(string)) return blank ? string.Empty : value is bool b ? (b ? "TRUE" : "FALSE") : System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type == typeof(double) || type == typeof(int))
            {
                double number = blank ? 0 : value switch
                {
                    double d => d,
                    bool b => b ? 1 : 0,
                    string s when double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) => parsed,
                    _ => throw new FormulaException(ExcelError.ExcelErrorValue)
                };
                return type == typeof(int) ? (object)(int)number : number;
            }
            if (type == typeof(bool))
            {
                return blank ? false : value switch
                {
                    bool b => b,
                    double d => d != 0,
                    string s when bool.TryParse(s, out var parsed) => parsed,
                    _ => throw new FormulaException(ExcelError.ExcelErrorValue)
                };
            }
            if (type == typeof(DateTime)) return value is double oa ? DateTime.FromOADate(oa) : throw new FormulaException(ExcelError.ExcelErrorValue);
            if (type == typeof(object[,])) return new[,] { { value } };
            throw new FormulaException(ExcelError.ExcelErrorValue);
        }

        // ---------------------------------------------------------------- async and observed topics

        public object Run(string key, Func<object> func)
        {
            var caller = _caller;
            if (_runs.TryGetValue(key, out var state))
            {
                if (caller != null) state.Cells.Add(caller);
                if (!state.Done) return ExcelError.ExcelErrorNA;
                _runs.Remove(key);
                return state.Result!;
            }

            state = new RunState();
            if (caller != null) state.Cells.Add(caller);
            _runs[key] = state;
            Task.Run(() =>
            {
                object result;
                try { result = func(); }
                catch (Exception ex) { Output($"async {key}: {ex.Message}"); result = ExcelError.ExcelErrorValue; }
                Post(() =>
                {
                    state.Done = true;
                    state.Result = result;
                    foreach (var cell in state.Cells.ToList()) Evaluate(cell);
                    // A result that no recalculation asked for again (its inputs changed) is dropped.
                    if (_runs.TryGetValue(key, out var left) && left == state) _runs.Remove(key);
                    DisposeIdleTopics();
                });
            });
            return ExcelError.ExcelErrorNA;
        }

        public object Observe(string key, Func<IExcelObservable> source)
        {
            var caller = _caller ?? throw new InvalidOperationException("Observe is only called from a worksheet function.");
            if (!_topics.TryGetValue(key, out var topic))
            {
                topic = new Topic(this, key);
                _topics[key] = topic;
                topic.Subscription = source().Subscribe(topic);
                topic.Subscribed = true;
            }
            topic.Cells.Add(caller);
            caller.Topics.Add(topic);
            return topic.Value;
        }

        private void Detach(Cell cell)
        {
            foreach (Topic topic in cell.Topics) topic.Cells.Remove(cell);
            cell.Topics.Clear();
        }

        private void DisposeIdleTopics()
        {
            foreach (var idle in _topics.Values.Where(t => t.Cells.Count == 0).ToList())
            {
                _topics.Remove(idle.Key);
                idle.Subscription?.Dispose();
            }
        }

        private sealed class RunState
        {
            public readonly HashSet<Cell> Cells = new();
            public bool Done;
            public object? Result;
        }

        private sealed class Topic(ExcelSession session, string key) : IExcelObserver
        {
            public readonly string Key = key;
            public readonly HashSet<Cell> Cells = new();
            public IDisposable? Subscription;
            public bool Subscribed;
            public object Value = ExcelError.ExcelErrorNA;

            public void OnNext(object value)
            {
                // A value pushed while Subscribe runs on the main thread is the first value of the call.
                if (!Subscribed && session.IsMainThread)
                {
                    Value = value;
                    return;
                }
                session.Post(() =>
                {
                    if (!session._topics.ContainsKey(Key)) return;
                    Value = value;
                    foreach (var cell in Cells.ToList()) session.Evaluate(cell);
                    session.DisposeIdleTopics();
                });
            }

            public void OnError(Exception exception) => OnNext(ExcelError.ExcelErrorValue);

            public void OnCompleted() { }
        }

        // ---------------------------------------------------------------- C API calls

        public object Call(int function, object[] parameters)
        {
            switch (function)
            {
                case XlCall.xlfCaller:
                    return _caller?.Reference ?? throw new InvalidOperationException("xlfCaller outside a worksheet function.");
                // Only the info type 6 is answered, with the formula or else the shown text; any
                // other type gives #VALUE! here, though Excel's GET.CELL answers many more.
                case XlCall.xlfGetCell when parameters.Length == 2 && parameters[1] is ExcelReference reference:
                    return System.Convert.ToInt32(parameters[0]) == 6 ? (object?)CellOf(reference).Formula ?? CellOf(reference).Text : ExcelError.ExcelErrorValue;
                case XlCall.xlcFormula when parameters.Length == 2 && parameters[1] is ExcelReference target:
                    var text = parameters[0]?.ToString();
                    // From a worksheet function or another thread the entry is queued and true
                    // returned here; in Excel, xlcFormula is a command that fails outside a macro
                    // context.
                    if (IsMainThread && _caller == null) Enter(CellOf(target), text);
                    else Post(() => Enter(CellOf(target), text));
                    return true;
                default:
                    return ExcelError.ExcelErrorValue;
            }
        }

        public Cell CellOf(ExcelReference reference) =>
            Application.Workbook.Sheet(reference.SheetId).At(reference.RowFirst + 1, reference.ColumnFirst + 1);

        public object GetValue(ExcelReference reference) => Invoke(() => CellOf(reference).Value ?? (object)ExcelEmpty.Value);

        public void SetValue(ExcelReference reference, object value)
        {
            if (IsMainThread) SetCellValue(CellOf(reference), value);
            else Post(() => SetCellValue(CellOf(reference), value));
        }

        // ---------------------------------------------------------------- printing

        /// <summary>The used cells of a sheet, a line each: address, shown text and formula.</summary>
        public string Describe(Worksheet sheet)
        {
            var text = new StringBuilder();
            foreach (var cell in sheet.AllCells.Where(c => c.Value != null || c.Formula != null).OrderBy(c => c.Row).ThenBy(c => c.Column))
            {
                text.Append(cell.Address).Append('\t').Append(cell.Text);
                if (cell.Formula != null) text.Append('\t').Append(cell.Formula);
                text.AppendLine();
            }
            return text.ToString();
        }
    }

    public sealed class FormulaException(ExcelError error) : Exception(error.ToString())
    {
        public ExcelError Error { get; } = error;
    }

    // -------------------------------------------------------------------- formula syntax

    public abstract class Expression
    {
        public virtual IEnumerable<Reference> References() => Enumerable.Empty<Reference>();
    }

    public sealed class Constant(object? value) : Expression
    {
        public object? Value { get; } = value;
    }

    public sealed class Reference(string? sheet, int row, int column) : Expression
    {
        public string? Sheet { get; } = sheet;
        public int Row { get; } = row;
        public int Column { get; } = column;
        public override IEnumerable<Reference> References() => new[] { this };
    }

    public sealed class Call(string name, List<Expression> arguments) : Expression
    {
        public string Name { get; } = name;
        public List<Expression> Arguments { get; } = arguments;
        public override IEnumerable<Reference> References() => Arguments.SelectMany(a => a.References());
    }

    /// <summary>Function calls, cell references, strings, numbers, TRUE/FALSE and left-out arguments.</summary>
    public sealed class FormulaParser(string text)
    {
        private static readonly Regex ReferencePattern = new(@"^(?:(?<sheet>[A-Za-z_][\w.]*)!)?\$?(?<col>[A-Za-z]{1,3})\$?(?<row>\d+)$");
        private int _position;

        /// <summary>
        /// An operator (=A1+B1, =A1*2), a range (A1:B2) or a quoted sheet name ('My Sheet'!A1) ends
        /// in #NAME? here, where Excel evaluates them.
        /// </summary>
        public Expression ParseAll()
        {
            var expression = Parse();
            SkipSpaces();
            if (_position != text.Length) throw new FormulaException(ExcelError.ExcelErrorName);
            return expression;
        }

        private Expression Parse()
        {
            SkipSpaces();
            if (_position >= text.Length || text[_position] is ',' or ')') return new Constant(ExcelMissing.Value);
            if (text[_position] == '"') return new Constant(ParseString());

            int start = _position;
            while (_position < text.Length && (char.IsLetterOrDigit(text[_position]) || text[_position] is '_' or '.' or '$' or '!' or '-' or '+'))
            {
                _position++;
            }
            var token = text.Substring(start, _position - start);
            SkipSpaces();

            if (_position < text.Length && text[_position] == '(')
            {
                _position++;
                var arguments = new List<Expression>();
                SkipSpaces();
                if (_position < text.Length && text[_position] == ')')
                {
                    _position++;
                    return new Call(token, arguments);
                }
                while (true)
                {
                    arguments.Add(Parse());
                    SkipSpaces();
                    if (_position >= text.Length) throw new FormulaException(ExcelError.ExcelErrorName);
                    if (text[_position++] == ')') return new Call(token, arguments);
                }
            }

            if (token.Equals("TRUE", StringComparison.OrdinalIgnoreCase)) return new Constant(true);
            if (token.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) return new Constant(false);
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) return new Constant(number);
            var match = ReferencePattern.Match(token);
            if (!match.Success) throw new FormulaException(ExcelError.ExcelErrorName);
            return new Reference(match.Groups["sheet"].Success ? match.Groups["sheet"].Value : null,
                int.Parse(match.Groups["row"].Value), Worksheet.ColumnNumber(match.Groups["col"].Value));
        }

        private string ParseString()
        {
            var value = new StringBuilder();
            _position++;
            while (_position < text.Length)
            {
                char c = text[_position++];
                if (c != '"') value.Append(c);
                else if (_position < text.Length && text[_position] == '"') value.Append(text[_position++]);
                else return value.ToString();
            }
            throw new FormulaException(ExcelError.ExcelErrorName);
        }

        private void SkipSpaces()
        {
            while (_position < text.Length && text[_position] == ' ') _position++;
        }
    }

    // -------------------------------------------------------------------- object model

    public sealed class Cell(Worksheet sheet, int row, int column)
    {
        public Worksheet Sheet { get; } = sheet;
        public int Row { get; internal set; } = row;
        public int Column { get; } = column;
        public object? Value { get; internal set; }
        public string? Formula { get; internal set; }
        public Cell? SpillParent { get; internal set; }
        public List<Cell> Spilled { get; } = new();
        public int SpillRows { get; internal set; }
        public int SpillColumns { get; internal set; }
        internal List<Reference> Precedents { get; set; } = new();
        internal List<object> Topics { get; } = new();

        public string Address => Worksheet.ColumnLetter(Column) + Row;

        public ExcelReference Reference => new(Row - 1, Row - 1, Column - 1, Column - 1, Sheet.Id);

        public string Text => Value switch
        {
            null => string.Empty,
            bool b => b ? "TRUE" : "FALSE",
            double d => d.ToString("G15", CultureInfo.InvariantCulture),
            ExcelError e => e switch
            {
                ExcelError.ExcelErrorNA => "#N/A",
                ExcelError.ExcelErrorName => "#NAME?",
                ExcelError.ExcelErrorDiv0 => "#DIV/0!",
                ExcelError.ExcelErrorRef => "#REF!",
                ExcelError.ExcelErrorNum => "#NUM!",
                ExcelError.ExcelErrorNull => "#NULL!",
                ExcelError.ExcelErrorGettingData => "#GETTING_DATA",
                _ => "#VALUE!"
            },
            _ => Value.ToString()
        };
    }

    /// <summary>Formatting members (Font, Interior, Borders, FormatConditions…): accepted and kept, nothing more.</summary>
    public sealed class Format : DynamicObject
    {
        private readonly Dictionary<string, object?> _members = new();

        public override bool TryGetMember(GetMemberBinder binder, out object? result)
        {
            if (!_members.TryGetValue(binder.Name, out result)) _members[binder.Name] = result = new Format();
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object? value)
        {
            Set(binder.Name, value);
            return true;
        }

        internal void Set(string name, object? value) => _members[name] = value;

        /// <summary>
        /// Every method call, such as FormatConditions.Add or Delete, does nothing and gives null
        /// here, so setting a member on what Add returns fails; in Excel, Add returns the new
        /// FormatCondition.
        /// </summary>
        public override bool TryInvokeMember(InvokeMemberBinder binder, object?[]? args, out object? result)
        {
            result = null;
            return true;
        }

        public object? this[string name] => _members.TryGetValue(name, out var value) ? value : null;
    }

    public sealed class Application(ExcelSession session)
    {
        private object _statusBar = false;

        internal ExcelSession Session { get; } = session;
        public Workbook Workbook { get; } = new(session);
        public Workbook ActiveWorkbook => Workbook;
        public Worksheet ActiveSheet => Workbook.ActiveSheet;
        public Range ActiveCell => ActiveSheet.Cells[ActiveSheet.SelectedRow, ActiveSheet.SelectedColumn];

        public object StatusBar
        {
            get => _statusBar;
            set
            {
                if (Equals(value, _statusBar)) return;
                _statusBar = value;
                Session.Output(value is string text ? $"[status] {text}" : "[status] (cleared)");
            }
        }

        /// <summary>Formulas are calculated as they are entered and as their inputs change.</summary>
        public void Calculate() { }
    }

    public sealed class Workbook
    {
        private readonly ExcelSession _session;
        private int _nextId = 1;

        internal Workbook(ExcelSession session)
        {
            _session = session;
            Worksheets = new Sheets(this);
            ActiveSheet = Worksheets.Add();
        }

        public Sheets Worksheets { get; }
        public Worksheet ActiveSheet { get; internal set; }
        internal ExcelSession Session => _session;
        internal IntPtr NextId() => new(_nextId++);

        public Worksheet Sheet(string name) => Worksheets[name];
        public Worksheet Sheet(IntPtr id) => Worksheets.List.FirstOrDefault(s => s.Id == id) ?? throw new ArgumentException($"No sheet with id {id}.");
    }

    public sealed class Sheets(Workbook workbook) : IEnumerable<Worksheet>
    {
        internal readonly List<Worksheet> List = new();

        /// <summary>By name (throws when missing), by 1-based index or by sheet id.</summary>
        public Worksheet this[object key] => key switch
        {
            string name => List.FirstOrDefault(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? throw new System.Runtime.InteropServices.COMException($"Subscript out of range: {name}"),
            IntPtr id => workbook.Sheet(id),
            _ => List[System.Convert.ToInt32(key) - 1]
        };

        public Worksheet Add(object? Before = null, object? After = null)
        {
            var sheet = new Worksheet(workbook, workbook.NextId());
            int index = After is Worksheet after ? List.IndexOf(after) + 1 : Before is Worksheet before ? List.IndexOf(before) : List.Count;
            List.Insert(index, sheet);
            workbook.ActiveSheet = sheet;
            return sheet;
        }

        public IEnumerator<Worksheet> GetEnumerator() => List.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => List.GetEnumerator();
    }

    public sealed class Worksheet
    {
        private readonly Dictionary<(int, int), Cell> _cells = new();

        internal Worksheet(Workbook workbook, IntPtr id)
        {
            Workbook = workbook;
            Id = id;
            Name = "Sheet" + id.ToInt32();
            Cells = new CellIndexer(this);
            Range = new RangeIndexer(this);
            Columns = new ColumnIndexer(this);
        }

        public Workbook Workbook { get; }
        public IntPtr Id { get; }
        public string Name { get; set; }
        public CellIndexer Cells { get; }
        public RangeIndexer Range { get; }
        public ColumnIndexer Columns { get; }
        internal int SelectedRow { get; set; } = 1;
        internal int SelectedColumn { get; set; } = 1;
        internal ExcelSession Session => Workbook.Session;
        internal IEnumerable<Cell> AllCells => _cells.Values;

        public void Activate() => Workbook.ActiveSheet = this;

        /// <summary>Moves the active cell, as a click on the cell does.</summary>
        public void Select(int row, int column)
        {
            SelectedRow = row;
            SelectedColumn = column;
        }

        public Range UsedRange
        {
            get
            {
                var used = _cells.Values.Where(c => c.Value != null || c.Formula != null).ToList();
                if (used.Count == 0) return new Range(this, 1, 1, 1, 1);
                int top = used.Min(c => c.Row), left = used.Min(c => c.Column);
                return new Range(this, top, left, used.Max(c => c.Row) - top + 1, used.Max(c => c.Column) - left + 1);
            }
        }


        public Cell? Find(int row, int column) => _cells.TryGetValue((row, column), out var cell) ? cell : null;

        public Cell At(int row, int column)
        {
            if (!_cells.TryGetValue((row, column), out var cell)) _cells[(row, column)] = cell = new Cell(this, row, column);
            return cell;
        }

        /// <summary>Moves the cells of the given columns at or below a row down by a number of rows.</summary>
        internal void ShiftDown(int row, int firstColumn, int lastColumn, int count)
        {
            var moving = _cells.Values.Where(c => c.Row >= row && c.Column >= firstColumn && c.Column <= lastColumn)
                .OrderByDescending(c => c.Row).ToList();
            foreach (var cell in moving)
            {
                _cells.Remove((cell.Row, cell.Column));
                cell.Row += count;
                _cells[(cell.Row, cell.Column)] = cell;
            }
            foreach (var formula in _cells.Values.Where(c => c.Formula != null))
            {
                formula.Precedents = formula.Precedents.Select(p => (p.Sheet == null || p.Sheet == Name) && p.Row >= row && p.Column >= firstColumn && p.Column <= lastColumn
                    ? new Reference(p.Sheet, p.Row + count, p.Column) : p).ToList();
            }
        }

        public static int ColumnNumber(string letters) =>
            letters.ToUpperInvariant().Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);

        public static string ColumnLetter(int column)
        {
            var letters = string.Empty;
            for (; column > 0; column = (column - 1) / 26) letters = (char)('A' + (column - 1) % 26) + letters;
            return letters;
        }

        /// <summary>"A1" or "A1:C4" as (row, column, rows, columns).</summary>
        internal Range Parse(string address)
        {
            var parts = address.Replace("$", "").Split(':');
            var first = Regex.Match(parts[0], @"^([A-Za-z]+)(\d+)$");
            var last = Regex.Match(parts[parts.Length - 1], @"^([A-Za-z]+)(\d+)$");
            if (!first.Success || !last.Success) throw new ArgumentException($"Not an address: {address}");
            int top = int.Parse(first.Groups[2].Value), left = ColumnNumber(first.Groups[1].Value);
            return new Range(this, top, left, int.Parse(last.Groups[2].Value) - top + 1, ColumnNumber(last.Groups[1].Value) - left + 1);
        }

        public sealed class CellIndexer(Worksheet sheet)
        {
            public Range this[int row, int column] => new(sheet, row, column, 1, 1);
        }

        public sealed class RangeIndexer(Worksheet sheet)
        {
            public Range this[object first, object? second = null]
            {
                get
                {
                    var a = first as Range ?? sheet.Parse(first.ToString()!);
                    var b = second as Range ?? (second is string s ? sheet.Parse(s) : a);
                    int top = Math.Min(a.Row, b.Row), left = Math.Min(a.Column, b.Column);
                    int bottom = Math.Max(a.Row + a.RowCount, b.Row + b.RowCount) - 1;
                    int right = Math.Max(a.Column + a.ColumnCount, b.Column + b.ColumnCount) - 1;
                    return new Range(sheet, top, left, bottom - top + 1, right - left + 1);
                }
            }
        }

        public sealed class ColumnIndexer(Worksheet sheet)
        {
            public Range this[object column] => new(sheet, 1, column is string letters ? ColumnNumber(letters) : System.Convert.ToInt32(column), 1048576, 1);
        }
    }

    public sealed class Range
    {
        private static readonly Dictionary<(IntPtr, int, int, int, int), Format> Formats = new();

        internal Range(Worksheet sheet, int row, int column, int rows, int columns)
        {
            Worksheet = sheet;
            Row = row;
            Column = column;
            RowCount = rows;
            ColumnCount = columns;
        }

        public Worksheet Worksheet { get; }
        public int Row { get; }
        public int Column { get; }
        internal int RowCount { get; }
        internal int ColumnCount { get; }
        private ExcelSession Session => Worksheet.Session;
        private Cell First => Worksheet.At(Row, Column);

        public Counter Rows => new(RowCount);
        public Counter Columns => new(ColumnCount);
        /// <summary>
        /// Always null here; in Excel it is the table the range lies in, or null outside a table.
        /// </summary>
        public object? ListObject => null;

        public object? Value
        {
            get
            {
                if (RowCount == 1 && ColumnCount == 1) return First.Value;
                var values = (object?[,])Array.CreateInstance(typeof(object), new[] { RowCount, ColumnCount }, new[] { 1, 1 });
                for (int r = 0; r < RowCount; r++)
                    for (int c = 0; c < ColumnCount; c++)
                        values[r + 1, c + 1] = Worksheet.Find(Row + r, Column + c)?.Value;
                return values;
            }
            set
            {
                // Each cell gets the whole assigned value, so an array turns every cell into
                // #VALUE! here; Excel spreads an array's elements over the range.
                for (int r = 0; r < RowCount; r++)
                    for (int c = 0; c < ColumnCount; c++)
                        Session.SetCellValue(Worksheet.At(Row + r, Column + c), value);
            }
        }

        public object? Value2 { get => Value; set => Value = value; }

        public string Text => First.Text;

        public string Formula2
        {
            get => First.Formula ?? First.Text;
            set => Session.Enter(First, value);
        }

        /// <summary>The range a dynamic array formula in this cell spills into, or null.</summary>
        public Range? SpillingToRange => First.Formula != null && First.SpillRows > 0 ? new Range(Worksheet, Row, Column, First.SpillRows, First.SpillColumns) : null;

        /// <summary>
        /// Only records a Merged flag; the cells keep their own values here, where Excel merges
        /// them into one cell keeping the top-left value.
        /// </summary>
        public object? Merge(object? across = null) => Remember("Merged", true);

        /// <summary>Shifts the cells under (and in) this range down by its height.</summary>
        public object Insert(object? shift = null, object? copyOrigin = null)
        {
            // The shift argument is ignored, so cells always move down; formulas are re-pointed
            // only through their Precedents while their text stays the same, so their next
            // evaluation reads the old addresses again, whereas Excel moves cells right for a
            // right shift and rewrites the formula text.
            Worksheet.ShiftDown(Row, Column, Column + ColumnCount - 1, RowCount);
            return true;
        }

        public dynamic Font => FormatOf("Font");
        public dynamic Interior => FormatOf("Interior");
        public dynamic Borders => FormatOf("Borders");
        public dynamic FormatConditions => FormatOf("FormatConditions");
        public object? HorizontalAlignment { get => FormatOf("Range")["HorizontalAlignment"]; set => Remember("HorizontalAlignment", value); }
        public object? ColumnWidth { get => FormatOf("Range")["ColumnWidth"]; set => Remember("ColumnWidth", value); }

        private object? Remember(string name, object? value)
        {
            FormatOf("Range").Set(name, value);
            return value;
        }

        private Format FormatOf(string part)
        {
            var key = (Worksheet.Id, Row, Column, RowCount * 100000 + ColumnCount, part.GetHashCode());
            lock (Formats)
            {
                if (!Formats.TryGetValue(key, out var format)) Formats[key] = format = new Format();
                return format;
            }
        }

        public sealed class Counter(int count)
        {
            public int Count { get; } = count;
        }
    }
}
