/*
 * Risk guardrail value pairing a target profit fraction with a maximum drawdown fraction. The
 * range checks live only in the private constructor, which From, Default, CombineStricter and
 * Clone all go through. The public parameterless constructor and setters skip them. Equality,
 * hashing and the atomic values all use the same two decimals.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Values;

namespace Ralmezo.OTS.Application.Contracts.Strategy;

public class StrategyRiskGuardrailsDto : ValueObject, ICloneable, IEquatable<StrategyRiskGuardrailsDto>
{
    public decimal TargetProfitPercentage { get; set; }

    public decimal MaxDrawdownPercentage { get; set; }


    /// <summary>
    /// Leaves both values at zero with no checks, and the public setters do not check either.
    /// </summary>
    public StrategyRiskGuardrailsDto()
    {
    }

    /// <summary>
    /// Target must be above zero with no upper bound, and drawdown must lie strictly between 0.0001
    /// and 0.9999. For example, (0.02, 0.05) passes, while a drawdown of 0.0001 or 0.9999 throws.
    /// </summary>
    private StrategyRiskGuardrailsDto(decimal targetProfitPercentage, decimal maxDrawdownPercentage)
    {
        if (targetProfitPercentage <= 0)
        {
            throw new ArgumentException("Target profit percentage must be greater than zero.",
                nameof(targetProfitPercentage));
        }

        if (maxDrawdownPercentage <= 0.0001m || maxDrawdownPercentage >= 0.9999m)
        {
            throw new ArgumentException(
                "Maximum drawdown percentage must be between 0 (exclusive) and 1 (exclusive).",
                nameof(maxDrawdownPercentage));
        }

        TargetProfitPercentage = targetProfitPercentage;
        MaxDrawdownPercentage = maxDrawdownPercentage;
    }

    public static StrategyRiskGuardrailsDto From(decimal targetProfitPercentage, decimal maxDrawdownPercentage)
        => new StrategyRiskGuardrailsDto(targetProfitPercentage, maxDrawdownPercentage);

    /// <summary>
    /// The defaults 0.02 and 0.05 pass both constructor checks, so this never throws.
    /// </summary>
    public static StrategyRiskGuardrailsDto Default() => new StrategyRiskGuardrailsDto(0.02m, 0.05m);

    /// <summary>
    /// The bound is inclusive: with a maximum of 0.05, a drawdown of 0.05 is within limits and
    /// 0.0501 is not.
    /// </summary>
    public bool IsWithinLimits(decimal currentDrawdownPercentage) => currentDrawdownPercentage <= MaxDrawdownPercentage;

    /// <summary>
    /// Takes the smaller value of each field, so (0.02, 0.05) combined with (0.03, 0.04) gives
    /// (0.02, 0.04). A null argument throws when its properties are read.
    /// </summary>
    public StrategyRiskGuardrailsDto CombineStricter(StrategyRiskGuardrailsDto other) =>
        new StrategyRiskGuardrailsDto(
            Math.Min(TargetProfitPercentage, other.TargetProfitPercentage),
            Math.Min(MaxDrawdownPercentage, other.MaxDrawdownPercentage));

    /// <summary>
    /// P2 scales by 100 and uses the current culture, so a drawdown of 0.05 renders as 5.00 with
    /// that culture's percent layout.
    /// </summary>
    public override string ToString() =>
        $"Target Profit: {TargetProfitPercentage:P2}, Max Drawdown: {MaxDrawdownPercentage:P2}";

    /// <summary>
    /// Re-runs the constructor checks, so cloning an instance whose setters were given out-of-range
    /// values throws instead of copying it.
    /// </summary>
    public object Clone()
    {
        return new StrategyRiskGuardrailsDto(TargetProfitPercentage, MaxDrawdownPercentage);
    }


    /// <summary>
    /// Supplies the values the ValueObject base compares, target first and then drawdown.
    /// </summary>
    protected override IEnumerable<object?> GetAtomicValues()
    {
        yield return TargetProfitPercentage;
        yield return MaxDrawdownPercentage;
    }

    /// <summary>
    /// Decimal equality ignores trailing zeros, so 0.05m equals 0.050m, and GetHashCode stays
    /// consistent with that.
    /// </summary>
    public bool Equals(StrategyRiskGuardrailsDto? other)
    {
        if (other is null)
        {
            return false;
        }

        return TargetProfitPercentage == other.TargetProfitPercentage
               && MaxDrawdownPercentage == other.MaxDrawdownPercentage;
    }

    /// <summary>
    /// Any object that is not this type, or a type derived from it, becomes null through the as
    /// cast and compares unequal.
    /// </summary>
    public override bool Equals(object? obj) => Equals(obj as StrategyRiskGuardrailsDto);

    public override int GetHashCode() => HashCode.Combine(TargetProfitPercentage, MaxDrawdownPercentage);
}
