/*
 * Describes how a finalize-preview job is scheduled in a parallel run: the job itself, the jobs it
 * must wait for, the constraints that limit it and the error behavior for the run. The optional
 * steps job is its only possible dependency, so a finalize-only preview, which has none, can start
 * without waiting on other jobs.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class ParallelFinalizePreviewJobDefinition : Processing.Jobs.IParallelJobDefinition
    {
        private IFinalizePreviewJob _finalizePreviewJob;
        private Maybe<IPreviewStepsJob> _previewStepsJob;
        private Processing.Jobs.IJobConstraint _materializeAllResultsConstraint;
        private JobErrorBehavior _parallelErrorBehavior;

        public ParallelFinalizePreviewJobDefinition(IFinalizePreviewJob finalizePreviewJob,
            Maybe<IPreviewStepsJob> previewStepsJob, Processing.Jobs.IJobConstraint materializeAllResultsConstraint, JobErrorBehavior parallelErrorBehavior)
        {
            _finalizePreviewJob = finalizePreviewJob;
            _previewStepsJob = previewStepsJob;
            _materializeAllResultsConstraint = materializeAllResultsConstraint;
            _parallelErrorBehavior = parallelErrorBehavior;
        }

        public IJob Job
        {
            get { return _finalizePreviewJob; }
        }

        public IEnumerable<IJob> Dependencies
        {
            get
            {
                // Enumerating the Maybe yields the steps job when it is present and nothing when
                // it is None.
                foreach (var stepsJob in _previewStepsJob)
                    yield return stepsJob;
            }
        }

        /// <summary>
        /// The shared materialize-all-results constraint is added only when DoesMaterialize is
        /// true, which is Table mode. View and TrackChanges yield no constraint at all.
        /// </summary>
        public IEnumerable<Processing.Jobs.IJobConstraint> Constraints
        {
            get
            {
                // Limit materialization if the previewed pipeline itself also materialized.
                if (_finalizePreviewJob.DoesMaterialize) yield return _materializeAllResultsConstraint;
            }
        }

        public JobErrorBehavior ParallelErrorBehavior
        {
            get { return _parallelErrorBehavior; }
        }
    }
}
