/*
 * Runs an optional publish job followed by a process job, all inside one model-process operation
 * scope. Children are created in CreateChildrenAsync. Publishing is included only when the
 * republishing judge says it is needed, while the process job is always created.
 * BootstrappedChildren yields only the non-null children, publish first.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class PublishAndProcessJob : AsyncBootstrappingJob
{
    private readonly IPublishJobFactory _publishJobFactory;
    private readonly IProcessJobFactory _processJobFactory;
    private readonly IWarehouseNeedsRepublishingJudge _warehouseNeedsRepublishingJudge;
    private readonly IModelProcessOperation _processOperation;
    private readonly ProcessOptions _processOptions;

    public PublishAndProcessJob(IPublishJobFactory publishJobFactory, IProcessJobFactory processJobFactory,
        IWarehouseNeedsRepublishingJudge warehouseNeedsRepublishingJudge, IModelProcessOperation processOperation,
        ProcessOptions processOptions)
    {
        _publishJobFactory = publishJobFactory;
        _processJobFactory = processJobFactory;
        _warehouseNeedsRepublishingJudge = warehouseNeedsRepublishingJudge;
        _processOperation = processOperation;
        _processOptions = processOptions;
    }

    public IPublishJob? PublishJob { get; private set; }

    public IProcessJob? ProcessJob { get; private set; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override Task CreateChildrenAsync(Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        // PublishJob stays null when no republishing is needed. Both properties are set only here,
        // so they are null until the children have been created.
        PublishJob = _warehouseNeedsRepublishingJudge.NeedsRepublishing(_processOptions, cancellationToken) ? _publishJobFactory.CreateJob() : null;
        ProcessJob = _processJobFactory.CreateJob();
        return Task.CompletedTask;
    }

    protected override async Task PerformActionAsync(Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        // The scope covers the whole base action and is disposed when it ends, even if it throws.
        using (_processOperation.Start())
            await base.PerformActionAsync(logger, cancellationToken).ConfigureAwait(false);
    }

    protected override IEnumerable<IJob> BootstrappedChildren
    {
        get
        {
            if (PublishJob is not null)
                yield return PublishJob;

            if (ProcessJob is not null)
                yield return ProcessJob;
        }
    }
}
