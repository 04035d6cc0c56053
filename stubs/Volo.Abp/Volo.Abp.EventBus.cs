// Stand-in for the ABP package Volo.Abp.EventBus (not served here): the event name attribute.
namespace Volo.Abp.EventBus;

[AttributeUsage(AttributeTargets.Class)]
public class EventNameAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}
