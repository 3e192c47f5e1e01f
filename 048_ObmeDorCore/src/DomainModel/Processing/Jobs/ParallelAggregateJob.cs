/*
 * Runs child jobs concurrently while respecting dependencies between them and shared concurrency
 * limits. Children are read once into snapshot definitions, sorted by dependency, and wrapped as
 * unstarted tasks. RunNextBatch starts each pending task whose dependencies have succeeded and
 * whose constraints can be obtained, and every task's continuation calls it again so finished jobs
 * unblock others. A failing child with ParallelErrorBehavior Fail cancels its unfinished siblings.
 * The returned task completes when all wrapped tasks have.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public abstract class ParallelAggregateJob : JobWithChildren
    {
        private IReadOnlyList<ParallelJob>? _parallelJobs;
        private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;
        private readonly Lazy<IReadOnlyList<IParallelJobDefinition>> _jobDefinitions;

        protected ParallelAggregateJob(DegreeOfParallelismSetting degreeOfParallelismSetting)
        {
            _jobDefinitions = new Lazy<IReadOnlyList<IParallelJobDefinition>>(CreateParallelJobDefinitions);
            _degreeOfParallelismSetting = degreeOfParallelismSetting;
        }

        private readonly object _runLock = new object();

        protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            CreateParallelJobs(logger, cancellationToken);
            return RunParallelJobs();
        }

        private void CreateParallelJobs(ILogger logger, CancellationToken cancellationToken)
        {
            // Keyed by job so that dependencies, which are given as jobs, can be mapped to their
            // definitions. A job listed twice makes ToDictionary throw, and a dependency that is
            // not itself a child makes the indexer throw KeyNotFoundException.
            var parallelJobDefinitionsLookup = _jobDefinitions.Value.ToDictionary(d => d.Job, d => d);
            var topologicalSorter = new TopologicalSorter<IParallelJobDefinition>(
                _jobDefinitions.Value,
                d => d.Dependencies.Select(j => parallelJobDefinitionsLookup[j])
            );

            _parallelJobs = topologicalSorter.Sort()
                .Select(d => new ParallelJob(d, logger, cancellationToken))
                .ToList();
        }

        protected override async Task CancelChildrenAsync(ILogger logger)
        {
            foreach (var job in Jobs)
            {
                // Each job gets a token that is already canceled. The jobs are run one after
                // another, not in parallel.
                await job.RunAsync(logger, new CancellationToken(canceled: true)).ConfigureAwait(false);
            }
        }

        public override IReadOnlyList<IJob> Jobs => _jobDefinitions.Value.Select(d => d.Job).ToList();

        protected abstract IEnumerable<IParallelJobDefinition> Children { get; }

        private IReadOnlyList<IParallelJobDefinition> CreateParallelJobDefinitions()
        {
            // The degree of parallelism applies to building the snapshots, which is where each
            // child's Dependencies and Constraints are enumerated. AsOrdered keeps the children's
            // order.
            return Children.AsParallel()
                .AsOrdered()
                .WithDegreeOfParallelism((int)_degreeOfParallelismSetting)
                .Select(c => new SnapshottingParallelJobDefinition(c))
                .ToList();
        }
        
        private Task RunParallelJobs()
        {
            RunNextBatch();

            // WhenAll completes only if every task is eventually started. Jobs blocked by a failed
            // dependency are still started, with a canceled token, so that it can complete.
            return Task.WhenAll(_parallelJobs!.Select(job => job.Task));
        }

        private void RunNextBatch()
        {
            // The lock serializes batches started from concurrent continuations. Because of it,
            // only one batch can check and start a given pending task, and constraint counts stay
            // consistent.
            lock (_runLock)
            {
                _parallelJobs!
                    .Where(j => j.IsPending)
                    .Where(j => j.CanBeRun)
                    .ForEach(j =>
                    {
                        // The continuation is attached before Start so it cannot miss the task's
                        // completion. After any sibling cancellation, the next batch starts the
                        // jobs that are now runnable. t.Wait() then rethrows a failed job's
                        // exception inside the continuation.
                        j.Task.ContinueWith(t =>
                        {
                            if (j.HasFailedAndCanCancelSiblings)
                            {
                                CancelUnfinishedJobs();
                            }

                            RunNextBatch();

                            t.Wait();
                        });

                        j.Task.Start();
                    });
            }
        }

        private void CancelUnfinishedJobs()
        {
            lock (_runLock)
            {
                // Pending jobs are only marked as canceled here. The following RunNextBatch starts
                // them, because CanBeRun accepts a canceled token.
                _parallelJobs!
                    .Where(j => j.IsPending || j.IsRunning)
                    .ForEach(j => j.Cancel());
            }
        }

        /// <summary>
        /// Copies dependencies and constraints once, so the repeated reads in sorting, CanBeRun and
        /// CancellationToken see the same items.
        /// </summary>
        private class SnapshottingParallelJobDefinition : IParallelJobDefinition
        {
            private readonly IParallelJobDefinition _inner;
            private readonly IReadOnlyList<IJob> _dependencies;
            private readonly IReadOnlyList<IJobConstraint> _constraints;

            public SnapshottingParallelJobDefinition(IParallelJobDefinition inner)
            {
                _inner = inner;
                _dependencies = _inner.Dependencies.ToList();
                _constraints = _inner.Constraints.ToList();
            }

            public IJob Job => _inner.Job;

            public IEnumerable<IJob> Dependencies => _dependencies;

            public IEnumerable<IJobConstraint> Constraints => _constraints;

            public JobErrorBehavior ParallelErrorBehavior => _inner.ParallelErrorBehavior;
        }

        private class ParallelJob
        {
            private readonly IParallelJobDefinition _jobDefinition;
            private readonly ILogger _logger;
            private readonly CancellationTokenSource _cancellationTokenSource;
            private readonly JobConstraints _constraints;

            public ParallelJob(IParallelJobDefinition jobDefinition, ILogger logger, CancellationToken cancellationToken)
            {
                _jobDefinition = jobDefinition;
                _logger = logger;
                _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                _constraints = new JobConstraints(jobDefinition.Constraints);

                Task = new Task(RunJob);
            }

            public Task Task { get; }

            private void RunJob()
            {
                try
                {
                    _jobDefinition.Job.Run(_logger, CancellationToken);
                }
                finally
                {
                    // Releases whatever CanBeRun obtained. A job started only because it was
                    // canceled obtained nothing, so this does nothing for it.
                    _constraints.ReleaseConstraints();
                }
            }

            public bool IsPending => Task.Status == TaskStatus.Created;

            public bool IsRunning =>
                Task.Status == TaskStatus.Running ||
                Task.Status == TaskStatus.WaitingForActivation ||
                Task.Status == TaskStatus.WaitingToRun;

            /// <summary>
            /// Any result other than Success counts, including Canceled, but only when
            /// ParallelErrorBehavior is Fail.
            /// </summary>
            public bool HasFailedAndCanCancelSiblings =>
                _jobDefinition.ParallelErrorBehavior == JobErrorBehavior.Fail &&
                (_jobDefinition.Job.Result != JobResult.Success || Task.Status == TaskStatus.Faulted);

            public bool CanBeRun
            {
                get
                {
                    // A canceled token makes the job runnable without obtaining constraints.
                    // Otherwise constraints are obtained, as a side effect, only after every
                    // dependency has succeeded.
                    return CancellationToken.IsCancellationRequested ||
                        (_jobDefinition.Dependencies.All(JobHasSucceeded) && _constraints.TryObtainConstraints());
                }
            }

            public void Cancel()
            {
                _cancellationTokenSource.Cancel();
            }

            /// <summary>
            /// Recomputed on every read. If any dependency has failed, an already canceled token is
            /// returned even though this job's own source was never canceled.
            /// </summary>
            private CancellationToken CancellationToken =>
                _jobDefinition.Dependencies.Any(JobHasFailed) ?
                    new CancellationToken(canceled: true) :
                    _cancellationTokenSource.Token;

            private static bool JobHasFailed(IJob job)
            {
                return job.ErrorBehavior == JobErrorBehavior.Fail && job.Result != JobResult.Success;
            }

            /// <summary>
            /// A dependency whose ErrorBehavior is not Fail counts as succeeded once it is
            /// Finished, even with an Error result, so its dependents still run.
            /// </summary>
            private static bool JobHasSucceeded(IJob job)
            {
                return job.State == JobState.Finished && !JobHasFailed(job);
            }
        }
    }
}
