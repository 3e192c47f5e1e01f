/*
 * Fetches column analytics for a lookup from its hydrated settings and from the local table schema
 * as it was before the lookup.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public interface ILookupColumnAnalyticsFetcher
    {
        IColumnAnalytics FetchLookupColumnAnalytics(IHydratedLookupSettings lookupSettings,
                                                    IPipelineTableSchema localPreLookupSchema);
    }
}
