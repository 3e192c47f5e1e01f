/*
 * Groups the data-driven configuration steps for newly added pipelines under one aggregate job.
 * Children are yielded in a fixed order: key detection, optional data relationship detection,
 * initial column selection, incremental setup, truncated date columns, date relationship
 * detection, then data supplier columns. Each child is also exposed as a property for callers to
 * inspect.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs
{
    internal class ConfigurePipelinesFromDataJob : AggregateJob, IConfigurePipelinesFromDataJob
    {
        public ConfigurePipelinesFromDataJob(
            IValidatingLoaderPrimaryKeyDetectionJob validatingLoaderPrimaryKeyDetectionJob,
            IValidatingRelationshipDetectionJob<IRelationshipDetectionJob>? validatingWarehouseDataRelationshipDetectionJob,
            ISetInitialColumnSelectionJob setInitialColumnSelectionJob,
            ISetupWarehouseIncrementalJob setupWarehouseIncrementalJob,
            IAddAllTruncatedDateColumnsJob addAllTruncatedDateColumnsJob,
            IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> validatingDateRelationshipDetectionJob,
            IUpdateDataSupplierColumnsJob updateDataSupplierColumnsJob)
        {
            LoaderPrimaryKeyDetectionJob = validatingLoaderPrimaryKeyDetectionJob;
            RelationshipDetectionJob = validatingWarehouseDataRelationshipDetectionJob;
            SetInitialColumnSelectionJob = setInitialColumnSelectionJob;
            SetupWarehouseIncrementalJob = setupWarehouseIncrementalJob;
            AddAllTruncatedDateColumnsJob = addAllTruncatedDateColumnsJob;
            DateRelationshipDetectionJob = validatingDateRelationshipDetectionJob;
            UpdateDataSupplierColumnsJob = updateDataSupplierColumnsJob;
        }

        /// <summary>
        /// The iterator is re-run on each enumeration. A null RelationshipDetectionJob is skipped,
        /// so the child count is six or seven.
        /// </summary>
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return LoaderPrimaryKeyDetectionJob;
                if (RelationshipDetectionJob != null) yield return RelationshipDetectionJob;
                yield return SetInitialColumnSelectionJob;
                yield return SetupWarehouseIncrementalJob;
                // Truncated date columns are added before date relationship detection is yielded,
                // so detection comes after the new columns in the child order.
                yield return AddAllTruncatedDateColumnsJob;
                yield return DateRelationshipDetectionJob;
                yield return  UpdateDataSupplierColumnsJob;
            }
        }

        public IValidatingLoaderPrimaryKeyDetectionJob LoaderPrimaryKeyDetectionJob { get; }

        public IValidatingRelationshipDetectionJob<IRelationshipDetectionJob>? RelationshipDetectionJob { get; }

        public ISetInitialColumnSelectionJob SetInitialColumnSelectionJob { get; }
        
        public ISetupWarehouseIncrementalJob SetupWarehouseIncrementalJob { get; }
        
        public IAddAllTruncatedDateColumnsJob AddAllTruncatedDateColumnsJob { get; }

        public IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> DateRelationshipDetectionJob { get; }
        
        public IUpdateDataSupplierColumnsJob UpdateDataSupplierColumnsJob { get; }
        
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    }
}
