/*
 * Empty marker type for the localization resource named OTS.
 */
using Volo.Abp.Localization;

namespace Ralmezo.OTS.Domain.Shared.Localization;

[LocalizationResourceName("OTS")]
public class OTSResource
{
    
}
