// Stand-in for the ABP package Volo.Abp.Ddd.Domain (not served here): the value object base type.
namespace Volo.Abp.Domain.Values;

public abstract class ValueObject
{
    protected abstract IEnumerable<object?> GetAtomicValues();
}
