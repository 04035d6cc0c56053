// Stand-in for the ABP package Volo.Abp.VirtualFileSystem (not served here): the file-set options.
using System.Reflection;

namespace Volo.Abp.VirtualFileSystem;

public class VirtualFileSetList : List<Assembly>
{
    /// <summary>Registers the resources embedded in the assembly of T.</summary>
    public void AddEmbedded<T>() => Add(typeof(T).Assembly);
}

public class AbpVirtualFileSystemOptions
{
    public VirtualFileSetList FileSets { get; } = new();
}
