/*
 * Applies a column-selection change to a pipeline by handing the shared IColumnSelectionChanges
 * and the pipeline to the updater, synchronously. ChangeColumnSelectionJob runs it after
 * validation and before the processing of new columns.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Add = ObmeDor.Core.Jobs.JobExtensions;

namespace ObmeDor.UI.Jobs {
    [Pelvazo.Attributes.NoAutomaticRegistration]
    class UpdateColumnSelectionJob : Core.DomainModel.Processing.Jobs.Job, IUpdateColumnSelectionJob {

        private readonly ObmeDor.Core.DomainModel.Pipelines.Updaters.IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;
        private readonly ObmeDor.Core.DomainModel.Workers.IColumnSelectionChanges _columnSelectionChanges;
        private readonly ObmeDor.Core.DomainModel.Pipelines.IPipeline<Core.DomainModel.Pipelines.Loaders.ILoaderWithColumnSelection> _pipeline;

        public UpdateColumnSelectionJob(ObmeDor.Core.DomainModel.Pipelines.Updaters.IChangeColumnSelectionUpdater changeColumnSelectionUpdater, ObmeDor.Core.DomainModel.Workers.IColumnSelectionChanges columnSelectionChanges, Core.DomainModel.Pipelines.IPipeline<Core.DomainModel.Pipelines.Loaders.ILoaderWithColumnSelection> pipeline) {
            _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
            _columnSelectionChanges = columnSelectionChanges;
            _pipeline = pipeline;
        }

        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.FailAndDontRunRemainingJobs;

        /// <summary>
        /// The whole change set goes to the updater, not just ColumnsToBeAdded; this job does no
        /// filtering of its own. The cancellation token is not used.
        /// </summary>
        protected override void PerformAction(Serilog.ILogger logger, CancellationToken cancellationToken) {
            _changeColumnSelectionUpdater.UpdateColumnSelection(
                _columnSelectionChanges,
                _pipeline
            );
        }
    }
}
