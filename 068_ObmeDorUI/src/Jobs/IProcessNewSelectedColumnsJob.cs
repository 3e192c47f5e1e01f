/*
 * Contract for the follow-up work on newly selected columns, with each step exposed as a sub-job.
 * The steps are importing source lookups, populating analytics, detecting relationships from data,
 * from source and from dates, adding truncated date columns, and data-source-specific
 * configuration. The three relationship jobs share one validating type and differ only by role.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs
{
    public interface IProcessNewSelectedColumnsJob : IJob
    {
        IImportSourceLookupsForNewSelectedColumnsJob ImportSourceLookupsForNewSelectedColumnsJob { get; }

        IPopulateAnalyticsForNewSelectedColumnsJob PopulateAnalyticsJob { get; }

        IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> DataDetectedRelationshipsJob { get; }

        IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> SourceRelationshipsJob { get; }

        IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> DateRelationshipsJob { get; }

        IAddTruncatedDateColumnsForNewSelectedColumnsJob TruncatedDateColumnsForNewSelectedColumnsJob { get; }

        IDataSourceSpecificConfigurationForNewSelectedColumnsJob ConfigureForDataSourceJob { get; }
    }
}
