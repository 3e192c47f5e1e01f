/*
 * Runs a column-selection change on a pipeline as background work and streams its progress under
 * the config's dispatch id. Run hands the validation runner a delegate, and that delegate produces
 * the whole operation's task. RunAndSendStatusToClient builds the job from the pipeline and the
 * changes. It wraps the job in a progress task with a current-culture time formatter and returns
 * one task covering both the messenger and the job.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Serilog;

using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Jobs;
using ObmeDor.UICommon.Validation;
using ObmeDor.UICore;
using Pelvazo.Threading;

namespace ObmeDor.UI.Commands;

public class ChangeColumnSelectionJobRunner : IBackgroundAction<ChangeColumnSelectionConfig>
{
    private readonly ChangeColumnSelectionJobFactory changeColumnSelectionJobFactory;
    private readonly IJobStateMessenger jobStateMessenger;
    private readonly IValidationMessageProvider validationMessageProvider;
    private readonly IValidationRunner validation;

    public ChangeColumnSelectionJobRunner(
        ChangeColumnSelectionJobFactory changeColumnSelectionJobFactory,
        IJobStateMessenger jobStateMessenger,
        IValidationMessageProvider validationMessageProvider,
        IValidationRunner validation)
    {
        this.changeColumnSelectionJobFactory = changeColumnSelectionJobFactory;
        this.jobStateMessenger = jobStateMessenger;
        this.validationMessageProvider = validationMessageProvider;
        this.validation = validation;
    }

    public async Task Run(ChangeColumnSelectionConfig config)
    {
        await validation.RunAndValidateAsync(() => RunAndSendStatusToClient(config, CancellationToken.None)).ConfigureAwait(false);
    }

    private Task RunAndSendStatusToClient(ChangeColumnSelectionConfig config, CancellationToken cancellationToken)
    {
        IChangeColumnSelectionJob job = changeColumnSelectionJobFactory.CreateJob(config.Pipeline, config.ColumnSelectionChanges);
        ChangeColumnSelectionProgressTask task = new(
            job,
            new CurrentCultureTimeFormatter(),
            config.DispatchId,
            validationMessageProvider
        );

        // The messenger call is evaluated before task.Run, so it is already observing the task.
        // Task.WhenAll completes only when both finish, and it faults if either one faults.
        return Task.WhenAll(jobStateMessenger.MessageChangesUntilFinished(task), task.Run(Log.Logger, cancellationToken));
    }
}

/// <summary>
/// Input for ChangeColumnSelectionJobRunner. The pipeline type limits it to pipelines whose loader
/// type is ILoaderWithColumnSelection.
/// </summary>
public record ChangeColumnSelectionConfig(string DispatchId, IColumnSelectionChanges ColumnSelectionChanges, IPipeline<ILoaderWithColumnSelection> Pipeline);
