/*
 * Order history query; times are optional, and Limit defaults to 100.
 */
using Ralmezo.OTS.Common.Enums.Orders;
using System;

namespace Ralmezo.OTS.Application.Contracts.Orders;

public sealed record OrderHistoryRequest(
    Guid SymbolId,
    DateTime? StartTime = null,
    DateTime? EndTime = null,
    OrderStatus OrderStatus = default,
    int Limit = 100
);
