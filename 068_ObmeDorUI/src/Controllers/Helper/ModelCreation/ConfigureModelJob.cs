/*
 * Builds the configuration stage for a newly created model as an aggregate. Its children are
 * yielded in this order: the model initialisation job, default role creation, date pipeline
 * resource initialisation and, when supplied, the job that applies read-only to a deployed
 * solution. InitializeEmptyModelJobFactory constructs it and decides which initialisation job is
 * used and whether the read-only job is included.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper.Solution;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class ConfigureModelJob : AggregateJob, IConfigureModelJob
    {
        private readonly IDatePipelineResourceInitializationJob _datePipelineResourceInitializationJob;
        /// <summary>
        /// Optional read-only job; when OrNull gives null, Children yields only three jobs.
        /// </summary>
        private readonly Maybe<ApplyReadOnlyToDeployedSolutionJob> _applyReadOnlyJob;

        public ConfigureModelJob(
            IDatePipelineResourceInitializationJob datePipelineResourceInitializationJob,
            IInitializeNewlyCreatedModelJob initializeNewlyCreatedModelJob,
            CreateDefaultRolesJob createDefaultRolesJob,
            Maybe<ApplyReadOnlyToDeployedSolutionJob> applyReadOnlyJob)
        {
            _datePipelineResourceInitializationJob = datePipelineResourceInitializationJob;
            _applyReadOnlyJob = applyReadOnlyJob;
            CreateDefaultRolesJob = createDefaultRolesJob;
            InitializeNewlyCreatedModelJob = initializeNewlyCreatedModelJob;
        }

        public CreateDefaultRolesJob CreateDefaultRolesJob { get; private set; }
        public IInitializeNewlyCreatedModelJob InitializeNewlyCreatedModelJob { get; private set; }
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;

        protected override IEnumerable<IJob> Children
        {
            get
            {
                // Children is an iterator, so the sequence and the read-only check are produced
                // afresh each time it is enumerated, always in this order.
                yield return InitializeNewlyCreatedModelJob;
                yield return CreateDefaultRolesJob;
                yield return _datePipelineResourceInitializationJob;
                var applyReadOnlyJob = _applyReadOnlyJob.OrNull();
                if (applyReadOnlyJob != null)
                {
                    yield return applyReadOnlyJob;
                }
            }
        }
    }
}
