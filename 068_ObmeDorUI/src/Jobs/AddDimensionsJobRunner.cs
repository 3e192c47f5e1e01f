using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// Runs a connector's add-dimensions job on the data source in scope: the job updates the
    /// model, then the data source and its pipelines are saved (a failed update saves nothing),
    /// while the job's progress is messaged to the client under the dispatch id until it finishes.
    /// </summary>
    public class AddDimensionsJobRunner : IAddDimensionsJobRunner
    {
        private readonly IRepository repository;
        private readonly IConfiguredDataSource dataSource;
        private readonly IReadOnlyModel model;
        private readonly IThreadWebContext context;
        private readonly IJobStateMessenger jobStateMessenger;
        private readonly ITimeFormatter timeFormatter;

        public AddDimensionsJobRunner(
            IRepository repository,
            IConfiguredDataSource dataSource,
            IReadOnlyModel model,
            IThreadWebContext context,
            IJobStateMessenger jobStateMessenger,
            ITimeFormatter timeFormatter)
        {
            this.repository = repository;
            this.dataSource = dataSource;
            this.model = model;
            this.context = context;
            this.jobStateMessenger = jobStateMessenger;
            this.timeFormatter = timeFormatter;
        }

        public Task Run(
            IDataSourceModelUpdatingJobFactory<ValidatingAddDimensionsJob> jobFactory,
            IJobViewModelFactory<ValidatingAddDimensionsJob> jobViewModelFactory,
            string dispatchId,
            CancellationToken cancellationToken)
        {
            var job = new DataSourceModelUpdateJob<ValidatingAddDimensionsJob>(
                new SaveDataSourceAndPipelinesJob(repository, dataSource, model, context),
                jobFactory);
            var task = new DataSourceModelUpdateProgressTask<ValidatingAddDimensionsJob>(job, jobViewModelFactory, timeFormatter, dispatchId);

            // Messaging starts before the job so no state change is missed.
            return Task.WhenAll(jobStateMessenger.MessageChangesUntilFinished(task), task.Run(Log.Logger, cancellationToken));
        }
    }
}
