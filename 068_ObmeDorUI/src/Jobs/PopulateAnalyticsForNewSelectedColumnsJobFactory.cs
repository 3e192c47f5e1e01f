using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Workers;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// Builds the job that populates the analytics of the columns newly selected in one change set
    /// (written from ChangeColumnSelectionJob, its caller; shaped as ImportSourceLookupsForNewSelectedColumnsJobFactory).
    /// One populator is shared by every job this factory creates.
    /// </summary>
    public class PopulateAnalyticsForNewSelectedColumnsJobFactory
    {
        private readonly IColumnSelectionAnalyticsPopulator _columnSelectionAnalyticsPopulator;

        public PopulateAnalyticsForNewSelectedColumnsJobFactory(IColumnSelectionAnalyticsPopulator columnSelectionAnalyticsPopulator)
        {
            _columnSelectionAnalyticsPopulator = columnSelectionAnalyticsPopulator;
        }

        public IPopulateAnalyticsForNewSelectedColumnsJob CreateJob(IPipeline<ILoaderWithColumnSelection> pipeline, IColumnSelectionChanges columnSelectionChanges) =>
            new PopulateAnalyticsForNewSelectedColumnsJob(columnSelectionChanges, pipeline, _columnSelectionAnalyticsPopulator);
    }
}
