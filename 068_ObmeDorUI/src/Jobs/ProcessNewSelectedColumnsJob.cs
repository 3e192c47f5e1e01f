/*
 * Groups the jobs that follow adding columns to a pipeline's selection into one aggregate that
 * runs them in a fixed order. ChangeColumnSelectionJob builds it with all seven jobs. It passes
 * null for the source relationship, data relationship and data-source configuration jobs unless
 * the loader is a data source table loader. Children yields the jobs in sequence and skips those
 * nulls. Read-only properties expose each child so callers can reach them individually.
 */
using Core = ObmeDor.Core;
using Add = ObmeDor.Core.Jobs.JobExtensions;

namespace ObmeDor.UI.Jobs {
    class ProcessNewSelectedColumnsJob: Core.DomainModel.Processing.Jobs.AggregateJob, IProcessNewSelectedColumnsJob {
        /// <summary>
        /// All seven fields are assigned once, in the constructor, and are not changed afterwards.
        /// </summary>
        private IImportSourceLookupsForNewSelectedColumnsJob _importSourceLookupsForNewSelectedColumnsJob;
        private IPopulateAnalyticsForNewSelectedColumnsJob _populateAnalyticsJob;
        private Core.Relational.IAddTruncatedDateColumnsForNewSelectedColumnsJob _addTruncatedDateColumnsForNewSelectedColumnsJob;
        private Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> dataDetectedRelationshipsJob;
        private Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> sourceRelationshipsJob;
        private Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> dateRelationshipsJob;
        private IDataSourceSpecificConfigurationForNewSelectedColumnsJob configureForDataSourceJob;

        /// <summary>
        /// The parameter order differs from the run order in Children, so callers must match
        /// arguments by position, not by the sequence in which the jobs execute.
        /// </summary>
        public ProcessNewSelectedColumnsJob(
            IImportSourceLookupsForNewSelectedColumnsJob importSourceLookupsForNewSelectedColumnsJob,
            IPopulateAnalyticsForNewSelectedColumnsJob populateAnalyticsJob,
            Core.Relational.IAddTruncatedDateColumnsForNewSelectedColumnsJob addTruncatedDateColumnsForNewSelectedColumnsJob,
            Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> sourceRelationshipsJob,
            Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> dataDetectedRelationshipsJob,
            Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> dateRelationshipsJob,
            IDataSourceSpecificConfigurationForNewSelectedColumnsJob configureForDataSourceJob
        ) {
            _importSourceLookupsForNewSelectedColumnsJob = importSourceLookupsForNewSelectedColumnsJob;
            _populateAnalyticsJob = populateAnalyticsJob;
            _addTruncatedDateColumnsForNewSelectedColumnsJob = addTruncatedDateColumnsForNewSelectedColumnsJob;
            this.sourceRelationshipsJob = sourceRelationshipsJob;
            this.dataDetectedRelationshipsJob = dataDetectedRelationshipsJob;
            this.dateRelationshipsJob = dateRelationshipsJob;
            this.configureForDataSourceJob = configureForDataSourceJob;
        }

        /// <summary>
        /// Run order is: lookups import, source relationships, data-source configuration, data
        /// relationships, truncated date columns, date relationships, analytics.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<Core.Jobs.IJob> Children {
            get {
                yield return _importSourceLookupsForNewSelectedColumnsJob;
                // Only these three are null-checked. The other four are yielded unchecked, so they
                // must be non-null.
                if (sourceRelationshipsJob != null) yield return sourceRelationshipsJob;
                if (configureForDataSourceJob != null) yield return configureForDataSourceJob;
                if (dataDetectedRelationshipsJob != null) yield return dataDetectedRelationshipsJob;
                // This must come before dateRelationshipsJob, whose candidates include the
                // truncated date columns this job adds.
                yield return _addTruncatedDateColumnsForNewSelectedColumnsJob;
                yield return dateRelationshipsJob;
                yield return _populateAnalyticsJob;
            }
        }

        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.FailAndDontRunRemainingJobs;
        public IImportSourceLookupsForNewSelectedColumnsJob ImportSourceLookupsForNewSelectedColumnsJob => _importSourceLookupsForNewSelectedColumnsJob;
        public IPopulateAnalyticsForNewSelectedColumnsJob PopulateAnalyticsJob => _populateAnalyticsJob;

        public Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> DataDetectedRelationshipsJob => dataDetectedRelationshipsJob;

        public Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> SourceRelationshipsJob => sourceRelationshipsJob;

        public Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> DateRelationshipsJob => dateRelationshipsJob;

        /// <summary>
        /// Returns the same job that Children yields just before the date relationships job.
        /// </summary>
        public Core.Relational.IAddTruncatedDateColumnsForNewSelectedColumnsJob TruncatedDateColumnsForNewSelectedColumnsJob => _addTruncatedDateColumnsForNewSelectedColumnsJob;

        public IDataSourceSpecificConfigurationForNewSelectedColumnsJob ConfigureForDataSourceJob => configureForDataSourceJob;
    }
}
