/*
 * Worksheet functions that send, change and cancel orders, and stream live order and fill data
 * into cells through Excel-DNA. The three order functions check sign-in and read a TRUE/FALSE
 * trigger, either from a referenced cell or as a literal. Only when the trigger is TRUE do they
 * hand a blocking gateway call to ExcelAsyncUtil.Run. When the call ends, they queue a macro that
 * resets the trigger cell, writes the result to an optional destination cell, or rewrites a
 * literal TRUE in the formula to FALSE. The watch and spill functions use ExcelAsyncUtil.Observe,
 * with observables driven by cache-update events on the shared RealtimeApiService, and turn DTOs
 * into cell values, looking names up in CacheDataService. The field-list and FIELD_ functions
 * return the same enum member names that the watch functions parse.
 */
using ExcelDna.Integration;
using Microsoft.Extensions.DependencyInjection;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.Enums;
using Ralmezo.OTS.Excel.Client.RTD;
using Ralmezo.OTS.Excel.Client.Services;
using System;
using System.Linq;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Ralmezo.OTS.Excel.Client.UDFs;

/// <summary>
/// Marks the class as Windows-only for the platform analyzer, since it calls Excel through
/// Excel-DNA.
/// </summary>
[SupportedOSPlatform("windows")]
public static class OrderFunctions
{
    /// <summary>
    /// Both services are resolved once, when the class is first used, and are then shared by every
    /// function call and every observable built here.
    /// </summary>
    private static readonly RealtimeApiService _realtimeApi = OtsContainer.GetRequiredService<RealtimeApiService>();
    private static readonly CacheDataService _cacheService = OtsContainer.GetRequiredService<CacheDataService>();

    /// <summary>
    /// The Observe key for the orders table never changes, so every cell calling
    /// OTS_ORDERS_SPILL_TABLE shares one OrdersObservable.
    /// </summary>
    private static readonly string[] OrdersCallerParams = new[] { "LIVE_ORDERS_STREAM" };
    /// <summary>
    /// This key is constant as well, so OTS_ORDER_WATCH_FILLS tells orders apart by putting the
    /// order id into the function name it passes to Observe.
    /// </summary>
    private static readonly string[] FillsCallerParams = new[] { "ORDER_TRACKED_FILLS_STREAM" };

    // =========================================================================
    // 1. STATELESS CELL FORMULAS (NATIVE TRIGGER FUNCTIONS)
    // =========================================================================

    [ExcelFunction(Description = "Dispatches a new DMA order. Toggle the trigger parameter to send.", Category = "Ralmezo.DMA")]
    public static object OTS_DMA_NEW_ORDER(
        [ExcelArgument(Description = "Set to TRUE to fire the order.", AllowReference = true)] object trigger,
        [ExcelArgument(Description = "Target portfolio name.")] string portfolio,
        [ExcelArgument(Description = "Execution venue (e.g., MIRAE).")] string venue,
        [ExcelArgument(Description = "Instrument ticker.")] string ticker,
        [ExcelArgument(Description = "Order type (LIMIT, MARKET, etc.).")] string type,
        [ExcelArgument(Description = "BUY or SELL.")] string side,
        [ExcelArgument(Description = "Total quantity.")] double qty,
        [ExcelArgument(Description = "Limit price.")] object price,
        [ExcelArgument(Description = "Stop/Trigger price.")] object stopPrice,
        [ExcelArgument(Description = "Peg instructions.")] object pegPriceType,
        [ExcelArgument(Description = "DAY, GTC, IOC, etc.")] string timeInForce,
        [ExcelArgument(Description = "Expiration for GTD.")] object expirationDate,
        [ExcelArgument(Description = "Venue account.")] object account,
        [ExcelArgument(Description = "[Optional] Cell reference destination to print the result.", AllowReference = true)] object resultDestination)
    {
        // 🚨 MASTER AUTHENTICATION GUARD
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // 1. IMMEDIATE MULTI-STRATEGY TRIGGER VERIFICATION (NO INTERNET REQUIRED)
        bool isTriggered = false;

        // AllowReference on the trigger argument makes a cell argument arrive as an ExcelReference
        // rather than its value, so the live cell can be read now and reset to FALSE later.
        ExcelReference triggerCellReference = trigger as ExcelReference;
        // xlfCaller gives the cell holding this formula; it is kept for the case where the formula
        // text must be rewritten to disarm a literal TRUE.
        ExcelReference formulaCellCaller = XlCall.Excel(XlCall.xlfCaller) as ExcelReference;
        // The destination is kept only if it is a cell reference; any other value means the result
        // is returned to the formula cell.
        ExcelReference targetResultCell = resultDestination as ExcelReference;

        // Only a real bool counts as armed. A number such as 1, text "TRUE" or an empty cell
        // leaves isTriggered false, so nothing is sent.
        if (triggerCellReference != null)
        {
            // Checkbox/LinkedCell bound to a workbook cell (supports LinkedCell, Checkbox, or manual cell pick)
            object liveCellValue = triggerCellReference.GetValue();
            // GetValue returns a single value here because the trigger is expected to be one cell,
            // such as a checkbox's linked cell.
            if (liveCellValue is bool liveBool)
            {
                isTriggered = liveBool;
            }
        }
        else if (trigger is bool literalBool)
        {
            // Formula parameter literal TRUE passed
            isTriggered = literalBool;
        }

        // Returning before any network work means an idle trigger costs only a cell read on each
        // recalculation.
        if (!isTriggered)
        {
            return "#WAITING_TRIGGER";
        }

        // Excel passes dates as OLE Automation serial numbers. A blank or non-numeric argument
        // becomes 0.0, which later means no expiration date.
        double expDateDouble = expirationDate is double dbl ? dbl : 0.0;

        // Excel-DNA uses the function name plus these values to decide whether a call is new or
        // one already in progress, so equal arguments share one request. The destination's row and
        // column are included so the same order sent to two result cells is two calls; -1 stands
        // for no destination.
        object[] threadCallerKey = new object[]
        {
            portfolio, venue, ticker, type, side, qty, price, stopPrice, pegPriceType,
            timeInForce, expDateDouble, account,
            targetResultCell?.RowFirst ?? -1, targetResultCell?.ColumnFirst ?? -1
        };

        // Run executes the lambda on a worker thread and gives the cell a placeholder while it
        // waits, so blocking on the gateway here does not freeze Excel's calculation.
        return ExcelAsyncUtil.Run("OTS_DMA_NEW_ORDER", threadCallerKey, () =>
        {
            try
            {
                // Only numeric cells become prices; blanks, text or errors become null, so the
                // handler gets no limit or stop price.
                decimal? typedPrice = price is double p ? (decimal?)p : null;
                decimal? typedStopPrice = stopPrice is double sp ? (decimal?)sp : null;
                string typedPegPriceType = pegPriceType as string;
                // The explicit double-to-int conversion truncates, so an account cell holding 12.7
                // sends 12.
                int? venueAccountId = account is double acc ? (int?)acc : null;
                // Example: a serial of 45000.5 becomes that day at noon, while 0 or a negative
                // serial gives null (no expiration).
                DateTime? resolvedExpirationDate = expDateDouble > 0 ? DateTime.FromOADate(expDateDouble) : null;

                // The handler is resolved on every fire instead of being cached in a static field
                // like the two services above.
                var orderHandler = OtsContainer.GetRequiredService<Ralmezo.OTS.Excel.Client.DMA.OrderHandler>();

                // 📡 SYNCHRONOUS GATEWAY REQUEST
                string executionResult = orderHandler.PlaceOrderAsync(portfolio, venue, ticker, type, side, (decimal)qty, typedPrice, typedStopPrice, typedPegPriceType, timeInForce, resolvedExpirationDate, venueAccountId).GetAwaiter().GetResult();

                // Writing cells is not allowed from the worker thread or from inside a worksheet
                // function, so all cell changes are queued to run later in Excel's macro context.
                ExcelAsyncUtil.QueueAsMacro(() =>
                {
                    // Setting the bound cell back to FALSE disarms it, so a later recalculation
                    // returns #WAITING_TRIGGER instead of sending the order again.
                    if (triggerCellReference != null)
                    {
                        triggerCellReference.SetValue(false);
                    }

                    // With a destination, the gateway text goes there and the formula cell shows
                    // only the fired marker; without one, a formula armed by a literal TRUE has
                    // that TRUE rewritten to FALSE in its text.
                    if (targetResultCell != null)
                    {
                        targetResultCell.SetValue(executionResult);
                    }
                    else if (formulaCellCaller != null && triggerCellReference == null)
                    {
                        DeactivateLiteralFormulaTrigger(formulaCellCaller);
                    }
                });

                // The formula cell shows "#TRIGGER_FIRED_OK" when the result went to a
                // destination, and the gateway's own text otherwise.
                return (targetResultCell != null) ? "#TRIGGER_FIRED_OK" : executionResult;
            }
            catch (Exception ex)
            {
                // On failure only the trigger cell is reset; neither the destination cell nor a
                // literal-TRUE formula is changed.
                ExcelAsyncUtil.QueueAsMacro(() =>
                {
                    if (triggerCellReference != null)
                    {
                        triggerCellReference.SetValue(false);
                    }
                });
                // The exception message comes back as text in the formula cell, not as an Excel
                // error value.
                return $"#ERROR: {ex.Message}";
            }
        });
    }

    [ExcelFunction(Description = "Modifies an active order. Accepts cell reference toggle or constant TRUE.", Category = "Ralmezo.DMA")]
    public static object OTS_DMA_MODIFY_ORDER(
        [ExcelArgument(Description = "Set to TRUE or pass cell reference to fire.", AllowReference = true)] object trigger,
        [ExcelArgument(Description = "Internal Order GUID.")] string orderId,
        [ExcelArgument(Description = "Execution venue.")] string venue,
        [ExcelArgument(Description = "Instrument ticker.")] string ticker,
        [ExcelArgument(Description = "New total quantity.")] double newQty,
        [ExcelArgument(Description = "New limit price.")] object newPrice,
        [ExcelArgument(Description = "Is order active flag.")] bool isActive,
        [ExcelArgument(Description = "Modification operational logging reason summary.")] string reason,
        [ExcelArgument(Description = "[Optional] Cell reference destination to print the result.", AllowReference = true)] object resultDestination)
    {
        // 🚨 MASTER AUTHENTICATION GUARD
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // The order id is checked before the trigger, so a bad id shows #INVALID_GUID even while
        // the trigger is FALSE.
        if (!Guid.TryParse(orderId, out Guid orderGuid))
        {
            return "#INVALID_GUID";
        }

        // 1. IMMEDIATE MULTI-STRATEGY TRIGGER VERIFICATION (NO INTERNET REQUIRED)
        bool isTriggered = false;

        ExcelReference triggerCellReference = trigger as ExcelReference;
        ExcelReference formulaCellCaller = XlCall.Excel(XlCall.xlfCaller) as ExcelReference;
        ExcelReference targetResultCell = resultDestination as ExcelReference;

        if (triggerCellReference != null)
        {
            object liveCellValue = triggerCellReference.GetValue();
            if (liveCellValue is bool liveBool)
            {
                isTriggered = liveBool;
            }
        }
        else if (trigger is bool literalBool)
        {
            isTriggered = literalBool;
        }

        if (!isTriggered)
        {
            return "#WAITING_TRIGGER";
        }

        // Once armed, an order flagged inactive is not sent. A bound trigger cell is still reset
        // so it does not stay TRUE, and the call returns at once without Run.
        if (!isActive)
        {
            if (triggerCellReference != null)
            {
                // This reset is queued for the same reason as the one after a send: the cell
                // cannot be written during function evaluation.
                ExcelAsyncUtil.QueueAsMacro(() => triggerCellReference.SetValue(false));
            }
            return "#ORDER_INACTIVE";
        }

        // A blank or whitespace reason is replaced by a fixed note, so the handler always gets a
        // non-empty reason.
        reason = string.IsNullOrWhiteSpace(reason) ? "TRADER MODIFY REQUEST ON DMA SHEET" : reason;

        // The key leaves out isActive and the trigger. These only gate the call, so a new request
        // is made only when order details, reason or destination change.
        object[] threadCallerKey = new object[]
        {
            orderId, venue, ticker, newQty, newPrice, reason,
            targetResultCell?.RowFirst ?? -1, targetResultCell?.ColumnFirst ?? -1
        };

        return ExcelAsyncUtil.Run("OTS_DMA_MODIFY_ORDER", threadCallerKey, () =>
        {
            try
            {
                decimal? typedNewPrice = newPrice is double np ? (decimal?)np : null;
                var orderHandler = OtsContainer.GetRequiredService<Ralmezo.OTS.Excel.Client.DMA.OrderHandler>();

                // 📡 SYNCHRONOUS GATEWAY REQUEST
                string executionResult = orderHandler.ModifyOrderAsync(orderGuid, venue, ticker, (decimal)newQty, typedNewPrice, reason).GetAwaiter().GetResult();

                // Same macro-time cleanup as in OTS_DMA_NEW_ORDER: reset the bound trigger, then
                // either fill the destination or disarm a literal TRUE.
                ExcelAsyncUtil.QueueAsMacro(() =>
                {
                    if (triggerCellReference != null)
                    {
                        triggerCellReference.SetValue(false);
                    }

                    if (targetResultCell != null)
                    {
                        targetResultCell.SetValue(executionResult);
                    }
                    else if (formulaCellCaller != null && triggerCellReference == null)
                    {
                        DeactivateLiteralFormulaTrigger(formulaCellCaller);
                    }
                });

                return (targetResultCell != null) ? "#TRIGGER_FIRED_OK" : executionResult;
            }
            catch (Exception ex)
            {
                ExcelAsyncUtil.QueueAsMacro(() =>
                {
                    if (triggerCellReference != null)
                    {
                        triggerCellReference.SetValue(false);
                    }
                });
                return $"#ERROR: {ex.Message}";
            }
        });
    }

    [ExcelFunction(Description = "Cancels an active order. Accepts cell reference toggle or constant TRUE.", Category = "Ralmezo.DMA")]
    public static object OTS_DMA_CANCEL_ORDER(
        [ExcelArgument(Description = "Set to TRUE or pass cell reference to fire.", AllowReference = true)] object trigger,
        [ExcelArgument(Description = "Internal unique Order GUID reference string.")] string orderId,
        [ExcelArgument(Description = "Execution venue target.")] string venue,
        [ExcelArgument(Description = "Instrument ticker token symbols.")] string ticker,
        [ExcelArgument(Description = "Is order active flag.")] object isActive,
        [ExcelArgument(Description = "Cancellation operational logging reason summary.")] string reason,
        [ExcelArgument(Description = "[Optional] Cell reference destination to print the result.", AllowReference = true)] object resultDestination)
    {
        // 🚨 MASTER AUTHENTICATION GUARD
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // Unlike the modify function, isActive here is an untyped object, so it is checked by the
        // kind of value it holds rather than as a bool.
        if (!Guid.TryParse(orderId, out Guid orderGuid))
        {
            return "#INVALID_GUID";
        }

        // 1. IMMEDIATE MULTI-STRATEGY TRIGGER VERIFICATION (NO INTERNET REQUIRED)
        bool isTriggered = false;

        ExcelReference triggerCellReference = trigger as ExcelReference;
        ExcelReference formulaCellCaller = XlCall.Excel(XlCall.xlfCaller) as ExcelReference;
        ExcelReference targetResultCell = resultDestination as ExcelReference;

        if (triggerCellReference != null)
        {
            object liveCellValue = triggerCellReference.GetValue();
            if (liveCellValue is bool liveBool)
            {
                isTriggered = liveBool;
            }
        }
        else if (trigger is bool literalBool)
        {
            isTriggered = literalBool;
        }

        if (!isTriggered)
        {
            return "#WAITING_TRIGGER";
        }

        // Only an Excel error value, such as #N/A coming from a lookup, stops the cancel. Any
        // other value, FALSE included, goes on to the gateway, and no trigger cell is reset on
        // this path.
        if (isActive is ExcelError)
        {
            return "#ORDER_INACTIVE";
        }

        reason = string.IsNullOrWhiteSpace(reason) ? "TRADER CANCEL REQUEST ON DMA SHEET" : reason;

        // The key holds only the id, venue, ticker, reason and destination, since a cancel needs
        // nothing more.
        object[] threadCallerKey = new object[]
        {
            orderId, venue, ticker, reason,
            targetResultCell?.RowFirst ?? -1, targetResultCell?.ColumnFirst ?? -1
        };

        // The flow after this point matches the other two order functions: blocking cancel call,
        // queued cleanup, then a marker or the gateway text.
        return ExcelAsyncUtil.Run("OTS_DMA_CANCEL_ORDER", threadCallerKey, () =>
        {
            try
            {
                var orderHandler = OtsContainer.GetRequiredService<Ralmezo.OTS.Excel.Client.DMA.OrderHandler>();

                // 📡 SYNCHRONOUS GATEWAY REQUEST
                string executionResult = orderHandler.CancelOrderAsync(orderGuid, venue, ticker, reason).GetAwaiter().GetResult();

                ExcelAsyncUtil.QueueAsMacro(() =>
                {
                    if (triggerCellReference != null)
                    {
                        triggerCellReference.SetValue(false);
                    }

                    if (targetResultCell != null)
                    {
                        targetResultCell.SetValue(executionResult);
                    }
                    else if (formulaCellCaller != null && triggerCellReference == null)
                    {
                        DeactivateLiteralFormulaTrigger(formulaCellCaller);
                    }
                });

                return (targetResultCell != null) ? "#TRIGGER_FIRED_OK" : executionResult;
            }
            catch (Exception ex)
            {
                ExcelAsyncUtil.QueueAsMacro(() =>
                {
                    if (triggerCellReference != null)
                    {
                        triggerCellReference.SetValue(false);
                    }
                });
                return $"#ERROR: {ex.Message}";
            }
        });
    }

    // =========================================================================
    // 2. REAL-TIME STREAMING (RTD) FUNCTIONS FOR RESILIENT TABLE BUILDERS
    // =========================================================================

    [ExcelFunction(Description = "Returns real-time order data. Use OTS_ORDER_FIELDS() for available fields.", Category = "Ralmezo.Order")]
    public static object OTS_WATCH_ORDER(
        [ExcelArgument(Description = "The unique internal Order ID (GUID).")] string orderId,
        [ExcelArgument(Description = "Field name (string or constant).")] string field)
    {
        // 🚨 MASTER AUTHENTICATION GUARD
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // Checks run from cheapest to strictest: missing id, then field name, then GUID format, so
        // each problem gets its own error text.
        if (string.IsNullOrWhiteSpace(orderId))
        {
            return "#ID_MISSING";
        }

        // Parsing ignores case, and the enum's Unknown member is rejected, so "status" and
        // "Status" are accepted but "Unknown" is not.
        if (string.IsNullOrWhiteSpace(field) || !Enum.TryParse<RtdOrderFields>(field, true, out var parsedField) || parsedField == RtdOrderFields.Unknown)
        {
            return "#INVALID_FIELD";
        }

        // The GUID is parsed once here, and the observable's value factory captures the parsed
        // value.
        if (!Guid.TryParse(orderId, out Guid orderGuid))
        {
            return "#INVALID_ID";
        }

        // Upper-casing the field makes "status" and "STATUS" give the same Observe key, so those
        // cells share one subscription.
        string fieldUpper = field.ToUpperInvariant();

        // The observable is given a factory that reads the current cached order, plus add and
        // remove delegates for the orders cache-updated event.
        return ExcelAsyncUtil.Observe("OTS_WATCH_ORDER", new object[] { orderId, fieldUpper }, () =>
            new OtsCellObservable(
                sessionValueFactory: () =>
                {
                    var orderDto = _realtimeApi.GetOrder(orderGuid);
                    // An order not yet in the realtime cache shows #WAITING instead of an error.
                    if (orderDto == null)
                    {
                        return "#WAITING";
                    }
                    return ExtractOrderFields(orderDto, fieldUpper);
                },
                onUpdate: handler => _realtimeApi.OnOrdersCacheUpdated += handler,
                offUpdate: handler => _realtimeApi.OnOrdersCacheUpdated -= handler
            )
        );
    }

    [ExcelFunction(Description = "Returns real-time individual fill data by order sequence index. Use OTS_FILL_FIELDS() for fields.", Category = "Ralmezo.Order")]
    public static object OTS_WATCH_FILL(
        [ExcelArgument(Description = "The unique parent Order GUID reference string.")] string orderId,
        [ExcelArgument(Description = "The 1-based index of the target execution (1, 2, 3...).")] int index,
        [ExcelArgument(Description = "Field name (string or constant).")] string field)
    {
        // 🚨 MASTER AUTHENTICATION GUARD
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        if (string.IsNullOrWhiteSpace(orderId))
        {
            return "#ID_MISSING";
        }
        // Index is 1-based, so 0 or negative values are rejected before any lookup.
        if (index <= 0)
        {
            return "#INVALID_INDEX";
        }

        if (string.IsNullOrWhiteSpace(field) || !Enum.TryParse<RtdFillFields>(field, true, out var parsedField) || parsedField == RtdFillFields.Unknown)
        {
            return "#INVALID_FIELD";
        }

        if (!Guid.TryParse(orderId, out Guid orderGuid))
        {
            return "#INVALID_ID";
        }

        string fieldUpper = field.ToUpperInvariant();

        return ExcelAsyncUtil.Observe("OTS_WATCH_FILL", new object[] { orderId, index, fieldUpper }, () =>
            new OtsCellObservable(
                sessionValueFactory: () =>
                {
                    var executions = _realtimeApi.GetExecutions(orderGuid);
                    // Example: with two executions cached, index 3 shows #WAITING until a third
                    // fill arrives; an empty list shows #WAITING for any index.
                    if (executions.Count == 0 || index > executions.Count)
                    {
                        return "#WAITING";
                    }
                    // The 1-based index becomes a 0-based position, so index 1 reads
                    // executions[0], the first item in the list.
                    return ExtractFillFields(executions[index - 1], fieldUpper);
                },
                onUpdate: handler => _realtimeApi.OnFillsCacheUpdated += handler,
                offUpdate: handler => _realtimeApi.OnFillsCacheUpdated -= handler
            )
        );
    }

    // =========================================================================
    // 3. DYNAMIC TABLE SPILL FUNCTIONS (SEAMLESS EQUIVALENT TO =RTD(...))
    // =========================================================================

    [ExcelFunction(Description = "Spills a real-time consolidated matrix table of all live engine orders.", Category = "Ralmezo.Order")]
    public static object OTS_ORDERS_SPILL_TABLE()
    {
        // 🚨 MASTER AUTHENTICATION GUARD
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        // The function name and parameter array are both constant, so the whole workbook shares
        // one orders table stream.
        return ExcelAsyncUtil.Observe("OTS_ORDERS_SPILL_TABLE", OrdersCallerParams, () => new OrdersObservable());
    }

    [ExcelFunction(Description = "Streams a real-time table of private execution fills mapped to a specific order GUID.", Category = "Ralmezo.Order")]
    public static object OTS_ORDER_WATCH_FILLS(
        [ExcelArgument(Description = "The parent unique Order GUID reference string.")] string orderId)
    {
        // 🚨 MASTER AUTHENTICATION GUARD
        if (!AuthService.IsAuthenticated)
        {
            return "#AUTH_REQUIRED";
        }

        if (string.IsNullOrWhiteSpace(orderId))
        {
            return "#ID_MISSING";
        }

        if (!Guid.TryParse(orderId, out Guid orderGuid))
        {
            return "#INVALID_GUID";
        }

        // Putting orderId into the name gives each order its own stream. The id text is used as
        // typed, so differently cased copies of one GUID make separate streams.
        return ExcelAsyncUtil.Observe($"OTS_ORDER_WATCH_FILLS_{orderId}", FillsCallerParams, () => new OrderFillsObservable(orderGuid));
    }

    private static object ExtractOrderFields(OrderSummaryDto dto, string rawField)
    {
        // The field is parsed again from the upper-cased string held in the Observe key; parsing
        // ignores case, so the upper-casing does not affect the match.
        if (!Enum.TryParse<RtdOrderFields>(rawField, true, out var field))
        {
            return "#INVALID_FIELD";
        }

        // Ids become display names through the cache service, enums become their names, decimals
        // become doubles because Excel cells hold doubles, and missing text ids show "N/A".
        return field switch
        {
            RtdOrderFields.Portfolio => _cacheService.GetPortfolioName(dto.PortfolioId),
            RtdOrderFields.Venue => _cacheService.GetVenueName(dto.VenueId),
            RtdOrderFields.Ticker => _cacheService.GetSymbolTicker(dto.SymbolId),
            RtdOrderFields.ClientOrderId => dto.ClientOrderId ?? "N/A",
            RtdOrderFields.VenueOrderId => dto.VenueOrderId ?? "N/A",
            RtdOrderFields.StrategyInstance => _cacheService.GetStrategyInstanceName(dto.StrategyInstanceId),
            RtdOrderFields.OrderSide => dto.OrderSide.ToString(),
            RtdOrderFields.OrderType => dto.OrderType.ToString(),
            RtdOrderFields.OrderQuantity => (double)dto.OrderQuantity,
            RtdOrderFields.OrderPrice => (double)dto.OrderPrice,
            RtdOrderFields.ExecutedQuantity => (double)dto.ExecutedQuantity,
            RtdOrderFields.AveragePrice => (double)dto.AveragePrice,
            RtdOrderFields.Status => dto.Status.ToString(),
            RtdOrderFields.IsActive => dto.IsActive,
            RtdOrderFields.Text => dto.Text ?? string.Empty,
            _ => "#INVALID_FIELD"
        };
    }

    private static object ExtractFillFields(OrderExecutionSummaryDto dto, string rawField)
    {
        if (!Enum.TryParse<RtdFillFields>(rawField, true, out var field))
        {
            return "#INVALID_FIELD";
        }

        // Fill price and quantity come from ExecutedPrice and ExecutedQuantity, and the timestamp
        // is text with a 24-hour clock and milliseconds, so Excel does not turn it into a date
        // serial.
        return field switch
        {
            RtdFillFields.ExecutionId => dto.ExecutionId.ToString(),
            RtdFillFields.OrderId => dto.OrderId.ToString(),
            RtdFillFields.LastPrice => (double)dto.ExecutedPrice,
            RtdFillFields.LastQty => (double)dto.ExecutedQuantity,
            RtdFillFields.Timestamp => dto.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff"),
            _ => "#INVALID_FIELD"
        };
    }

    [ExcelFunction(Description = "Returns a list of all valid Order fields for dropdowns.", Category = "Ralmezo.Order")]
    public static object[,] OTS_ORDER_FIELDS()
    {
        // Unknown is left out so the list holds only names that the watch functions accept.
        // Enum.GetNames returns them in order of their numeric values.
        var names = Enum.GetNames(typeof(RtdOrderFields)).Where(f => f != "Unknown").ToArray();
        // A single-column array makes the list spill down one column, which suits a
        // data-validation dropdown source.
        object[,] arr = new object[names.Length, 1];
        for (int i = 0; i < names.Length; i++)
        {
            arr[i, 0] = names[i];
        }
        return arr;
    }

    [ExcelFunction(Description = "Returns a list of all valid Fill fields for dropdowns.", Category = "Ralmezo.Order")]
    public static object[,] OTS_FILL_FIELDS()
    {
        // Same construction as OTS_ORDER_FIELDS, built from the fill field enum.
        var names = Enum.GetNames(typeof(RtdFillFields)).Where(f => f != "Unknown").ToArray();
        object[,] arr = new object[names.Length, 1];
        for (int i = 0; i < names.Length; i++)
        {
            arr[i, 0] = names[i];
        }
        return arr;
    }

    /// <summary>
    /// Each of these constants returns the enum member's name, which the watch functions parse
    /// without regard to case, so =OTS_WATCH_ORDER(id, FIELD_ORDER_STATUS()) works like typing
    /// "Status".
    /// </summary>
    [ExcelFunction(Description = "Field constant: Portfolio.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_PORTFOLIO() => RtdOrderFields.Portfolio.ToString();

    [ExcelFunction(Description = "Field constant: Venue.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_VENUE() => RtdOrderFields.Venue.ToString();

    [ExcelFunction(Description = "Field constant: Ticker.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_TICKER() => RtdOrderFields.Ticker.ToString();

    /// <summary>
    /// Returns "ClientOrderId", the member name, not the shorter name in the function's own name.
    /// </summary>
    [ExcelFunction(Description = "Field constant: Client Order ID (ClOrdID).", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_CLORDID() => RtdOrderFields.ClientOrderId.ToString();

    [ExcelFunction(Description = "Field constant: Strategy Instance.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_STRATEGY() => RtdOrderFields.StrategyInstance.ToString();

    [ExcelFunction(Description = "Field constant: Order Side (Buy/Sell).", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_SIDE() => RtdOrderFields.OrderSide.ToString();

    [ExcelFunction(Description = "Field constant: Order Type (Limit/Market).", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_TYPE() => RtdOrderFields.OrderType.ToString();

    [ExcelFunction(Description = "Field constant: Total requested quantity.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_QTY() => RtdOrderFields.OrderQuantity.ToString();

    [ExcelFunction(Description = "Field constant: Order limit price.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_PRICE() => RtdOrderFields.OrderPrice.ToString();

    [ExcelFunction(Description = "Field constant: Cumulative filled quantity.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_EXECUTED_QTY() => RtdOrderFields.ExecutedQuantity.ToString();

    [ExcelFunction(Description = "Field constant: Average fill price.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_AVG_PRICE() => RtdOrderFields.AveragePrice.ToString();

    [ExcelFunction(Description = "Field constant: Current order status.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_STATUS() => RtdOrderFields.Status.ToString();

    [ExcelFunction(Description = "Field constant: Is order currently active.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_ACTIVE() => RtdOrderFields.IsActive.ToString();

    [ExcelFunction(Description = "Field constant: Status message or reason.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_ORDER_TEXT() => RtdOrderFields.Text.ToString();

    /// <summary>
    /// Fill constants return RtdFillFields names; they are meant for OTS_WATCH_FILL, and
    /// OTS_WATCH_ORDER rejects any that are not also order field names.
    /// </summary>
    [ExcelFunction(Description = "Field constant: Execution identifier.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_FILL_EXECID() => RtdFillFields.ExecutionId.ToString();

    [ExcelFunction(Description = "Field constant: Parent Order GUID.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_FILL_ORDERID() => RtdFillFields.OrderId.ToString();

    /// <summary>
    /// LastPrice and LastQty are the names for the per-fill executed price and quantity in
    /// ExtractFillFields.
    /// </summary>
    [ExcelFunction(Description = "Field constant: Match trade price.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_FILL_PRICE() => RtdFillFields.LastPrice.ToString();

    [ExcelFunction(Description = "Field constant: Match trade quantity.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_FILL_QTY() => RtdFillFields.LastQty.ToString();

    [ExcelFunction(Description = "Field constant: Execution millisecond timestamp.", Category = "Ralmezo.Order.Constants")]
    public static string FIELD_FILL_TIMESTAMP() => RtdFillFields.Timestamp.ToString();

    /// <summary>
    /// Resets the bound trigger cell to FALSE.
    /// </summary>
    private static void ResetTriggerCellState(ExcelReference triggerCell)
    {
        try
        {
            // Like the other cell writes here, this must run in macro context, such as inside a
            // QueueAsMacro callback.
            triggerCell.SetValue(false);
        }
        catch
        {
            // Failures are ignored
        }
    }

    /// <summary>
    /// Forces a formula cell typed with =OTS_...(TRUE, ...), a literal TRUE trigger, back
    /// to FALSE after firing, touching the active workbook's sheet through the Excel application object first.
    /// </summary>
    private static void DeactivateLiteralFormulaTrigger(ExcelReference callerCell, string currentResult)
    {
        try
        {
            // The workbook and sheet are taken from the running Excel application through
            // late-bound COM; the rewrite below does not use them.
            dynamic app = ExcelDnaUtil.Application;
            dynamic ws = app.ActiveWorkbook.Worksheets[callerCell.SheetId];

            // Read the caller cell's formula text
            string fullFormula = XlCall.Excel(XlCall.xlfGetCell, 6, callerCell) as string ?? string.Empty;

            // An empty or unreadable formula is left alone, so a cell holding a plain value is
            // never overwritten.
            if (!string.IsNullOrWhiteSpace(fullFormula))
            {
                // Swap the literal TRUE trigger, always the first argument, for FALSE; a later TRUE
                // argument such as the active flag stays as typed.
                int trigger = fullFormula.IndexOf("(TRUE", StringComparison.Ordinal);
                // Example: "=OTS_DMA_CANCEL_ORDER(TRUE,A2,...)" has its 5-character "(TRUE"
                // replaced to give "=OTS_DMA_CANCEL_ORDER(FALSE,A2,...)". A space after the
                // bracket, as in "( TRUE", gives no match, and the formula is written back
                // unchanged.
                string updated = trigger < 0 ? fullFormula : fullFormula.Remove(trigger, 5).Insert(trigger, "(FALSE");

                // Write the updated formula back to the cell
                XlCall.Excel(XlCall.xlcFormula, updated, callerCell);
            }
        }
        catch
        {
            // Handled gracefully on runtime environments lacking COM support
        }
    }

    /// <summary>
    /// Forces a formula cell typed with =OTS_...(TRUE, ...), a literal TRUE trigger, back
    /// to FALSE after firing.
    /// </summary>
    private static void DeactivateLiteralFormulaTrigger(ExcelReference callerCell)
    {
        try
        {
            // Read the caller cell's formula text
            string fullFormula = XlCall.Excel(XlCall.xlfGetCell, 6, callerCell) as string ?? string.Empty;

            // Type 6 of GET.CELL returns the cell's formula as text. When the result is blank, no
            // command is issued at all.
            if (!string.IsNullOrWhiteSpace(fullFormula))
            {
                // Swap the literal TRUE trigger, always the first argument, for FALSE; a later TRUE
                // argument such as the active flag stays as typed.
                int trigger = fullFormula.IndexOf("(TRUE", StringComparison.Ordinal);
                // The same five-character swap as the two-argument overload: only the first
                // "(TRUE" is changed, and a formula with no match is written back as it was.
                string updated = trigger < 0 ? fullFormula : fullFormula.Remove(trigger, 5).Insert(trigger, "(FALSE");

                // Write the updated formula back to the cell
                XlCall.Excel(XlCall.xlcFormula, updated, callerCell);
            }
        }
        catch
        {
            // Failures are ignored
        }
    }
}
