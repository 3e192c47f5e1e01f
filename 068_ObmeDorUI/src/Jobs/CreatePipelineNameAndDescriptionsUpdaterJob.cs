using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// Job that builds a PipelineNameAndDescriptionsUpdater from a data source, table ids and a
    /// table description provider; the constructor only stores them, and the updater is created
    /// when the job's action runs.
    /// </summary>
    public class CreatePipelineNameAndDescriptionsUpdaterJob : Core.DomainModel.Processing.Jobs.Job, ICreatePipelineNameAndDescriptionsUpdaterJob
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IReadOnlyList<VirtualTableId> _tableIds;
        private readonly ISourceTableDescriptionsProvider _sourceTableDescriptionsProvider;
        
        /// <summary>
        /// Null until PerformAction has run, so NameAndDescriptionsUpdater must be read only after
        /// the job has executed.
        /// </summary>
        private PipelineNameAndDescriptionsUpdater _nameAndDescriptionUpdater;

        public CreatePipelineNameAndDescriptionsUpdaterJob(IConfiguredDataSource dataSource, IReadOnlyList<VirtualTableId> tableIds, ISourceTableDescriptionsProvider sourceTableDescriptionsProvider)
        {
            _dataSource = dataSource;
            _tableIds = tableIds;
            _sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
        }
        
        public PipelineNameAndDescriptionsUpdater NameAndDescriptionsUpdater => _nameAndDescriptionUpdater;

        /// <summary>
        /// A failure while building the updater fails the job.
        /// </summary>
        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.Fail;
        
        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            _nameAndDescriptionUpdater = new PipelineNameAndDescriptionsUpdater(_dataSource, _tableIds, _sourceTableDescriptionsProvider);
        }
    }
}
