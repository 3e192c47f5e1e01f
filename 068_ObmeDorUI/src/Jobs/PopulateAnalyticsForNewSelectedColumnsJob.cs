/*
 * Populates column analytics for the newly selected columns of a column-selection pipeline. It is
 * the last child that ProcessNewSelectedColumnsJob yields, after lookups, relationship detection
 * and truncated date columns.
 */
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Add = ObmeDor.Core.Jobs.JobExtensions;

namespace ObmeDor.UI.Jobs {
    [Pelvazo.Attributes.NoAutomaticRegistration]
    class PopulateAnalyticsForNewSelectedColumnsJob : Core.DomainModel.Processing.Jobs.AsyncJob, IPopulateAnalyticsForNewSelectedColumnsJob {

        readonly Core.DomainModel.Workers.IColumnSelectionChanges _columnSelectionChanges;
        readonly Core.DomainModel.Pipelines.IPipeline<Core.DomainModel.Pipelines.Loaders.ILoaderWithColumnSelection> _pipeline;
        readonly Core.DomainModel.Pipelines.IColumnSelectionAnalyticsPopulator _columnSelectionAnalyticsPopulator;

        public PopulateAnalyticsForNewSelectedColumnsJob(
            Core.DomainModel.Workers.IColumnSelectionChanges columnSelectionChanges,
            Core.DomainModel.Pipelines.IPipeline<Core.DomainModel.Pipelines.Loaders.ILoaderWithColumnSelection> pipeline,
            Core.DomainModel.Pipelines.IColumnSelectionAnalyticsPopulator columnSelectionAnalyticsPopulator
        ) {
            _columnSelectionChanges = columnSelectionChanges;
            _pipeline = pipeline;
            _columnSelectionAnalyticsPopulator = columnSelectionAnalyticsPopulator;
        }

        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.FailAndDontRunRemainingJobs;

        protected override async Task PerformActionAsync(Serilog.ILogger logger, System.Threading.CancellationToken cancellationToken) {
            // When no columns are being added, the populator is not called at all.
            if (_columnSelectionChanges.ColumnsToBeAdded.Any()) {
                // The ids are passed as an unmaterialized Select, so the populator reads
                // ColumnsToBeAdded whenever it enumerates them. ConfigureAwait(false) lets the
                // continuation run without resuming on the captured context.
                await _columnSelectionAnalyticsPopulator.PopulateColumnAnalytics(_pipeline, _columnSelectionChanges.ColumnsToBeAdded.Select(c => c.Id), cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
