/*
 * Bootstrapping job whose only child is a process-warehouse job built by the injected factory.
 * CreateChildrenAsync calls the factory synchronously and stores the child on success or the
 * exception on failure. ChildrenCreationFailed reports the failure case. BootstrappedChildren
 * yields the child only once it exists, so a creation that has not run or has failed exposes no
 * children.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;

using ObmeDor.Core.Jobs;
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{

    internal class BootstrappingProcessWarehouseJob
        : AsyncBootstrappingJob, IBootstrappingProcessWarehouseJob
    {
        private readonly IProcessWarehouseJobFactory _processWarehouseJobFactory;

        public BootstrappingProcessWarehouseJob(
            IProcessWarehouseJobFactory processWarehouseJobFactory)
        {
            _processWarehouseJobFactory = processWarehouseJobFactory;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override IEnumerable<Core.Jobs.IJob> BootstrappedChildren
        {
            get
            {
                if (ProcessWarehouseJob != null)
                    yield return ProcessWarehouseJob;
            }
        }

        protected override bool ChildrenCreationFailed => Exception != null;

        protected override Task CreateChildrenAsync(
            ILogger logger,
            CancellationToken cancellationToken)
        {
            try
            {
                logger.Information("Creating process warehouse jobs");
                ProcessWarehouseJob = _processWarehouseJobFactory.CreateJob(cancellationToken);
                logger.Information("Finished creating process warehouse jobs");
            }
            catch (Exception ex)
            {
                // Any exception, cancellation included, is captured rather than rethrown.
                // ProcessWarehouseJob stays null, so BootstrappedChildren yields nothing.
                Exception = ex;
                logger.Warning(ex, "An unexpected exception occurred while creating process warehouse jobs");
            }
            // Creation is synchronous, so an already-completed task is returned.
            return Task.CompletedTask;
        }

        public IProcessWarehouseJob ProcessWarehouseJob { get; private set; }

        public Exception Exception { get; private set; }

    }

}
