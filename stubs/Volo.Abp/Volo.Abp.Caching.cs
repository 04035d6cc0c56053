// Stand-in for the ABP package Volo.Abp.Caching (not served here): the cache name attribute.
namespace Volo.Abp.Caching;

[AttributeUsage(AttributeTargets.Class)]
public class CacheNameAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}
