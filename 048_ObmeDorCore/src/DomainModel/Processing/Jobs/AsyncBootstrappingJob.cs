/*
 * Splits one aggregate job into two children. A factory child awaits the subclass's
 * CreateChildrenAsync. A runner child then runs the subclass's BootstrappedChildren, but only once
 * the factory has finished with a Success result, so a failed or canceled creation step leaves the
 * runner with nothing to run. Both helpers keep a reference back to this job and report
 * ErrorBehavior Fail.
 */
using Serilog;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public abstract class AsyncBootstrappingJob : AggregateJob
    {
        private readonly JobFactory _jobFactory;
        private readonly JobRunner _jobRunner;

        protected AsyncBootstrappingJob()
        {
            _jobFactory = new JobFactory(this);
            _jobRunner = new JobRunner(this);
        }

        protected abstract Task CreateChildrenAsync(ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// The factory is listed before the runner because the runner's children depend on the
        /// factory's outcome.
        /// </summary>
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return _jobFactory;
                yield return _jobRunner;
            }
        }

        protected abstract IEnumerable<IJob> BootstrappedChildren { get; }

        /// <summary>
        /// Lets a subclass mark creation as failed without throwing. The factory's IsInError reads
        /// this value, which turns its Result into Error and keeps the runner empty.
        /// </summary>
        protected virtual bool ChildrenCreationFailed => false;

        private bool HasBeenBootstrapped
        {
            get { return _jobFactory.State == JobState.Finished && _jobFactory.Result == JobResult.Success; }
        }

        private class JobFactory : AsyncJob
        {
            private readonly AsyncBootstrappingJob _bootstrappingJob;

            public JobFactory(AsyncBootstrappingJob bootstrappingJob)
            {
                _bootstrappingJob = bootstrappingJob;
            }

            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

            protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
            {
                return _bootstrappingJob.CreateChildrenAsync(logger, cancellationToken);
            }

            protected override bool IsInError => _bootstrappingJob.ChildrenCreationFailed;
        }

        private class JobRunner : AggregateJob
        {
            private readonly AsyncBootstrappingJob _bootstrappingJob;

            public JobRunner(AsyncBootstrappingJob bootstrappingJob)
            {
                _bootstrappingJob = bootstrappingJob;
            }

            public override JobErrorBehavior ErrorBehavior
            {
                get { return JobErrorBehavior.Fail; }
            }

            protected override IEnumerable<IJob> Children
            {
                get
                {
                    // This is checked on every read of Children, so what the runner exposes
                    // depends on whether the factory has already finished when the aggregate reads
                    // it.
                    if (_bootstrappingJob.HasBeenBootstrapped)
                    {
                        return _bootstrappingJob.BootstrappedChildren;
                    }

                    return Enumerable.Empty<IJob>();
                }
            }
        }
    }
}
