/*
 * Fetches the analytics of a lookup column from the referenced lookup pipeline's results. The
 * column is first resolved against the local pre-lookup schema, and its id is then used as the key
 * into the referenced pipeline's column analytics. Null is returned when the column can't be
 * resolved, when the reference is missing or not valid, or when no analytics exist for that id.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    [SingleInstance(As = new[] {typeof(ILookupColumnAnalyticsFetcher)})]
    public class LookupColumnAnalyticsFetcher : ILookupColumnAnalyticsFetcher
    {
        private readonly ILookupColumnReferenceResolver m_LookupColumnReference;

        public LookupColumnAnalyticsFetcher(ILookupColumnReferenceResolver lookupColumnReferenceResolver)
        {
            m_LookupColumnReference = lookupColumnReferenceResolver;
        }

        public IColumnAnalytics? FetchLookupColumnAnalytics(IHydratedLookupSettings lookupSettings, IPipelineTableSchema localPreLookupSchema)
        {
            var lookupColumn = m_LookupColumnReference.Resolve(localPreLookupSchema, lookupSettings);
            if (lookupColumn != null)
            {
                var lookupReference = HydratedLookupSettingsHelper.LookupPipelineReference(lookupSettings);
                // The property pattern fails on a null reference as well as an invalid one, so
                // Resolve is reached only for a valid reference.
                if (lookupReference is { IsValid: true } && lookupReference.Resolve().Analytics.ColumnAnalytics.TryGetValue(lookupColumn.Id, out var columnAnalytics))
                {
                    return columnAnalytics.Clone();
                }
            }

            return null;
        }
    }
}
