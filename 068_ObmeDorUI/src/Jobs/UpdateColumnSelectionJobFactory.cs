/*
 * Creates column-selection update jobs for a pipeline whose loader supports column selection. The
 * one updater given to the factory is shared by every job it creates, while the pipeline and the
 * changes come from each call.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;
    using ObmeDor.Core.DomainModel.Pipelines.Updaters;
    using ObmeDor.Core.DomainModel.Workers;

    #endregion

    public class UpdateColumnSelectionJobFactory
    {
        private readonly IChangeColumnSelectionUpdater changeColumnSelectionUpdater;

        public UpdateColumnSelectionJobFactory(IChangeColumnSelectionUpdater changeColumnSelectionUpdater)
        {
            this.changeColumnSelectionUpdater = changeColumnSelectionUpdater;
        }

        public IUpdateColumnSelectionJob CreateJob(
            IPipeline<ILoaderWithColumnSelection> pipeline,
            IColumnSelectionChanges columnSelectionChanges)
        {
            // The job constructor takes the updater first, then the changes, then the pipeline,
            // unlike CreateJob's parameter order.
            return new UpdateColumnSelectionJob(changeColumnSelectionUpdater, columnSelectionChanges, pipeline);
        }
    }
}
