// Stand-in for the ABP package Volo.Abp.Ddd.Domain (not served here): the value object base type.
namespace Volo.Abp.Domain.Values;

public abstract class ValueObject
{
    protected abstract IEnumerable<object?> GetAtomicValues();

    /// <summary>Two value objects are equal when their atomic values are equal, in order.</summary>
    public bool ValueEquals(object? obj)
    {
        if (obj is null || obj.GetType() != GetType())
        {
            return false;
        }

        return GetAtomicValues().SequenceEqual(((ValueObject)obj).GetAtomicValues());
    }
}
