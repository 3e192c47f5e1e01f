/*
 * Presents a data-source model update job as a progress task. The base JobProgressTask is given
 * the job. This class also keeps the job, a view-model factory, a time formatter and a dispatch
 * id, so that CreateViewModel can build a DataSourceModelUpdateJobViewModel whenever it is asked.
 */
using ObmeDor.UI.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Controllers.Helper
{
    public class DataSourceModelUpdateProgressTask<TUpdateJob> : 
        JobProgressTask<DataSourceModelUpdateJob<TUpdateJob>>
        where TUpdateJob : IJob
    {
        private readonly IJobViewModelFactory<TUpdateJob> _jobViewModelFactory;
        private readonly ITimeFormatter _timeFormatter;
        private readonly string _dispatchId;
        private readonly DataSourceModelUpdateJob<TUpdateJob> _job;

        public DataSourceModelUpdateProgressTask(DataSourceModelUpdateJob<TUpdateJob> job, IJobViewModelFactory<TUpdateJob> jobViewModelFactory, ITimeFormatter timeFormatter, string dispatchId)
            : base(job)
        {
            _jobViewModelFactory = jobViewModelFactory;
            _timeFormatter = timeFormatter;
            _dispatchId = dispatchId;
            _job = job;
        }
        
        /// <summary>
        /// The dispatch id is the constructor argument and stays fixed for the life of the task.
        /// </summary>
        public override string DispatchId => _dispatchId;

        public override IJobViewModelTreeRootNode CreateViewModel()
        {
            // Each call builds a new view model instead of reusing one; the factory and formatter
            // are passed on unchanged.
            return new DataSourceModelUpdateJobViewModel<TUpdateJob>(_job, _jobViewModelFactory, _timeFormatter);
        }
    }
}
