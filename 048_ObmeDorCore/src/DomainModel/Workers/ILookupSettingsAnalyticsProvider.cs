/*
 * Gets column analytics for one lookup; unlike the plain fetcher, it also receives the sibling
 * lookup settings, so the result can depend on the other lookups as well as on the pre-lookup
 * schema.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public interface ILookupSettingsAnalyticsProvider
    {
        IColumnAnalytics GetColumnAnalyticsForLookup(IHydratedLookupSettings lookupSettings,
                                                     IReadOnlyList<IHydratedLookupSettings> siblingLookupSettings,
                                                     IPipelineTableSchema localPreLookupSchema);
    }
}
