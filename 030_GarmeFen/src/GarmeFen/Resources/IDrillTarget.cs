/*
 * A resource that can be drilled into. Given the source's name and any number of filter providers,
 * it returns the resource to show.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Query.Filters;

namespace GarmeFen.Resources
{
    public interface IDrillTarget
    {
        Resource DrillThroughOnProviders(LocalizableString sourceName, params IFilterProvider[] filterProviders);

        LocalizableString Name { get; }
    }
}
