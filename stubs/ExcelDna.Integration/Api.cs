// Stand-in for the ExcelDna.Integration library (not served here): the attributes, values and
// interfaces that the add-in uses, with ExcelDna's names. The workbook behind them is in Excel.cs.
using ExcelDna.Integration.Internal;

namespace ExcelDna.Integration
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExcelFunctionAttribute : Attribute
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public string? Category { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public class ExcelArgumentAttribute : Attribute
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public bool AllowReference { get; set; }
    }

    public enum ExcelError
    {
        ExcelErrorNull = 0,
        ExcelErrorDiv0 = 7,
        ExcelErrorValue = 15,
        ExcelErrorRef = 23,
        ExcelErrorName = 29,
        ExcelErrorNum = 36,
        ExcelErrorNA = 42,
        ExcelErrorGettingData = 43
    }

    /// <summary>An empty cell passed to an object argument.</summary>
    public sealed class ExcelEmpty
    {
        public static readonly ExcelEmpty Value = new();
        private ExcelEmpty() { }
    }

    /// <summary>An argument left out of the call.</summary>
    public sealed class ExcelMissing
    {
        public static readonly ExcelMissing Value = new();
        private ExcelMissing() { }
    }

    public interface IExcelAddIn
    {
        void AutoOpen();
        void AutoClose();
    }

    public interface IExcelObserver
    {
        void OnCompleted();
        void OnError(Exception exception);
        void OnNext(object value);
    }

    public interface IExcelObservable
    {
        IDisposable Subscribe(IExcelObserver observer);
    }

    public delegate IExcelObservable ExcelObservableSource();
    public delegate object ExcelFunc();
    public delegate void ExcelAction();

    /// <summary>A reference to one cell (or a block) of a sheet of the workbook.</summary>
    public class ExcelReference
    {
        public ExcelReference(int rowFirst, int rowLast, int columnFirst, int columnLast, IntPtr sheetId)
        {
            RowFirst = rowFirst;
            RowLast = rowLast;
            ColumnFirst = columnFirst;
            ColumnLast = columnLast;
            SheetId = sheetId;
        }

        /// <summary>Zero-based, as ExcelDna numbers rows and columns.</summary>
        public int RowFirst { get; }
        public int RowLast { get; }
        public int ColumnFirst { get; }
        public int ColumnLast { get; }
        public IntPtr SheetId { get; }

        /// <summary>
        /// Reads only the top-left cell here, even for a block of cells; ExcelDna returns an
        /// object[,] for a reference of more than one cell.
        /// </summary>
        public object GetValue() => ExcelSession.Current.GetValue(this);

        /// <summary>
        /// Writes from any thread here, queued when off the main thread, and always returns true;
        /// in ExcelDna the write goes through xlSet, which needs a macro context.
        /// </summary>
        public bool SetValue(object value)
        {
            ExcelSession.Current.SetValue(this, value);
            return true;
        }

        public override bool Equals(object? obj) => obj is ExcelReference r && r.RowFirst == RowFirst && r.RowLast == RowLast &&
            r.ColumnFirst == ColumnFirst && r.ColumnLast == ColumnLast && r.SheetId == SheetId;

        public override int GetHashCode() => (RowFirst * 16384 + ColumnFirst) ^ SheetId.GetHashCode();
    }

    public static class XlCall
    {
        public const int xlfCaller = 89;
        public const int xlfGetCell = 185;
        public const int xlcFormula = 32829;

        public static object Excel(int xlFunction, params object[] parameters) => ExcelSession.Current.Call(xlFunction, parameters);
    }

    public static class ExcelDnaUtil
    {
        public static object Application => ExcelSession.Current.Application;

        public static string XllPath => ExcelSession.Current.AddInPath;
    }

    public static class ExcelAsyncUtil
    {
        public static void QueueAsMacro(ExcelAction action) => ExcelSession.Current.Post(() => action());

        public static object Run(string callerFunctionName, object callerParameters, ExcelFunc asyncFunc) =>
            ExcelSession.Current.Run(ExcelSession.TopicKey(callerFunctionName, callerParameters), () => asyncFunc());

        public static object Observe(string callerFunctionName, object callerParameters, ExcelObservableSource observableSource) =>
            ExcelSession.Current.Observe(ExcelSession.TopicKey(callerFunctionName, callerParameters), () => observableSource());
    }
}

namespace ExcelDna.Integration.CustomUI
{
    public interface IRibbonControl
    {
        string Id { get; }
    }

    public interface IRibbonUI
    {
        void Invalidate();
    }

    public class ExcelRibbon
    {
        /// <summary>
        /// Gives an empty string here; ExcelDna's default reads the ribbon XML from the add-in's
        /// .dna file.
        /// </summary>
        public virtual string GetCustomUI(string RibbonID) => string.Empty;
    }
}
