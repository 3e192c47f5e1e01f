/*
 * Runs, in the background, a job that generates pipelines from the configured data source using
 * the options built by a command, and reports the job's progress. Run creates the job and wraps it
 * in a progress task tied to the dispatch id. It starts the messenger that forwards the task's
 * state changes, and only then runs the task. Both the task and the messenger are awaited before
 * the using declaration disposes the job.
 */
using System.Threading;
using System.Threading.Tasks;

using Serilog;

using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.UICore;
using Pelvazo.Threading;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Commands;

public class AddPipelinesRunner : IBackgroundAction<AddPipelinesRunnerConfig>
{
    private readonly IGeneratePipelinesFromDataSourceJobFactory generatePipelinesFromDataSourceJobFactory;
    private readonly IJobStateMessenger jobStateMessenger;
    private readonly ITimeFormatter timeFormatter;
    private readonly IValidationMessageProvider validationMessageProvider;
    private readonly IConfiguredDataSource dataSource;

    public AddPipelinesRunner(
        IGeneratePipelinesFromDataSourceJobFactory generatePipelinesFromDataSourceJobFactory,
        IJobStateMessenger jobStateMessenger,
        ITimeFormatter timeFormatter,
        IValidationMessageProvider validationMessageProvider,
        IConfiguredDataSource dataSource)
    {
        this.generatePipelinesFromDataSourceJobFactory = generatePipelinesFromDataSourceJobFactory;
        this.jobStateMessenger = jobStateMessenger;
        this.timeFormatter = timeFormatter;
        this.validationMessageProvider = validationMessageProvider;
        this.dataSource = dataSource;
    }

    public async Task Run(AddPipelinesRunnerConfig config)
    {
        using IGeneratePipelinesFromDataSourceJob job = generatePipelinesFromDataSourceJobFactory.CreateJob(dataSource, config.AddPipelinesOptions);

        CreatePipelinesProgressTask task = new(job, timeFormatter, validationMessageProvider, config.ProgressDispatchId);
        // The messenger task is started here but awaited only after the job task. This way Run
        // does not return until messaging has also finished.
        Task messageTask = jobStateMessenger.MessageChangesUntilFinished(task);
        // CancellationToken.None means nothing can cancel this run from here.
        // ConfigureAwait(false) keeps the continuations off any captured context.
        await task.Run(Log.Logger, CancellationToken.None).ConfigureAwait(false);
        await messageTask.ConfigureAwait(false);
    }
}

/// <summary>
/// Carries the options and the progress dispatch id from the command to Run. Both are fixed at
/// construction.
/// </summary>
public class AddPipelinesRunnerConfig
{
    public AddPipelinesRunnerConfig(IAddPipelinesOptions addPipelinesOptions, string progressDispatchId)
    {
        AddPipelinesOptions = addPipelinesOptions;
        ProgressDispatchId = progressDispatchId;
    }

    public IAddPipelinesOptions AddPipelinesOptions { get; }
    public string ProgressDispatchId { get; }
}
