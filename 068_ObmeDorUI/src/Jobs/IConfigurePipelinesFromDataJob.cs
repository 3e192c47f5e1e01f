/*
 * Contract for configuring added pipelines from their data. Each step is its own sub-job: primary
 * key detection, relationship detection, initial column selection, truncated date columns, date
 * relationship detection and data supplier column updates. Two properties share the
 * relationship-detection type; DateRelationshipDetectionJob is the date-specific one.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs
{
    public interface IConfigurePipelinesFromDataJob : IJob
    {
        IValidatingLoaderPrimaryKeyDetectionJob LoaderPrimaryKeyDetectionJob { get; }
        
        IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> RelationshipDetectionJob { get; }
        
        ISetInitialColumnSelectionJob SetInitialColumnSelectionJob { get; }
        
        IAddAllTruncatedDateColumnsJob AddAllTruncatedDateColumnsJob { get; }

        IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> DateRelationshipDetectionJob { get; }

        IUpdateDataSupplierColumnsJob UpdateDataSupplierColumnsJob { get; }
    }
}
