// Stand-in for the ABP package Volo.Abp.Authorization.Abstractions (not served here): permission definitions.
namespace Volo.Abp.Authorization.Permissions;

public class PermissionGroupDefinition(string name)
{
    public string Name { get; } = name;
}

public interface IPermissionDefinitionContext
{
    PermissionGroupDefinition AddGroup(string name);
}

public abstract class PermissionDefinitionProvider
{
    public abstract void Define(IPermissionDefinitionContext context);
}
