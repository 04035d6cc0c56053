/*
 * Immutable pair of a decimal price and a decimal quantity, compared by value as a positional
 * record.
 */
namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

public sealed record BookEntry(decimal Price, decimal Quantity);
