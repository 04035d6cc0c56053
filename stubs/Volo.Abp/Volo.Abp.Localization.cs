// Stand-in for the ABP packages Volo.Abp.Localization and Volo.Abp.Validation (not served here):
// the resource, option and exception-localization types that the OTS modules configure.
namespace Volo.Abp.Localization
{
    /// <summary>
    /// Records resources, base types, JSON paths, languages and error-code mappings in plain lists
    /// and dictionaries, and no code in this file reads them back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LocalizationResourceNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    public class LocalizableString(Type? resourceType, string name)
    {
        public Type? ResourceType { get; } = resourceType;
        public string Name { get; } = name;

        public static LocalizableString Create<TResource>(string name) => new(typeof(TResource), name);
    }

    public class LanguageInfo(string cultureName, string uiCultureName, string displayName)
    {
        public string CultureName { get; } = cultureName;
        public string UiCultureName { get; } = uiCultureName;
        public string DisplayName { get; } = displayName;
    }

    public class LocalizationResource(Type resourceType, string? defaultCultureName)
    {
        public Type ResourceType { get; } = resourceType;
        public string? DefaultCultureName { get; } = defaultCultureName;
        public List<Type> BaseResourceTypes { get; } = new();
        public List<string> VirtualJsonPaths { get; } = new();

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }

        /// <summary>
        /// This stub keeps only the path. ABP registers a contributor that reads the JSON files
        /// under that virtual path into the resource's texts, and this stub loads no texts.
        /// </summary>
        public LocalizationResource AddVirtualJson(string virtualPath)
        {
            VirtualJsonPaths.Add(virtualPath);
            return this;
        }
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        public LocalizationResource Add<TResource>(string? defaultCultureName = null)
        {
            var resource = new LocalizationResource(typeof(TResource), defaultCultureName);
            Add(typeof(TResource), resource);
            return resource;
        }
    }

    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
        public Type? DefaultResourceType { get; set; }
        public List<LanguageInfo> Languages { get; } = new();
    }
}

namespace Volo.Abp.Localization.ExceptionHandling
{
    public class AbpExceptionLocalizationOptions
    {
        public Dictionary<string, Type> ErrorCodeNamespaceMappings { get; } = new();

        public void MapCodeNamespace(string errorCodeNamespace, Type type) => ErrorCodeNamespaceMappings[errorCodeNamespace] = type;
    }
}

namespace Volo.Abp.Validation.Localization
{
    [Volo.Abp.Localization.LocalizationResourceName("AbpValidation")]
    public class AbpValidationResource { }
}
