/*
 * Builds a profiling job for a list of table-loaded pipelines and pairs it with the injected
 * validation job. The inner factory creates the profiling job from the list as given, and the
 * result wraps both in a ValidatingProfilePipelineLoadersJob.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.Core.Relational.Profiling
{
    class ValidatingProfilePipelineLoadersJobFactory : IValidatingProfilePipelineLoadersJobFactory
    {
        readonly IValidationJob<IWarehouseUsageRuleSet> validationJob;
        readonly IProfilePipelineLoadersJobFactory profilePipelineLoadersJobFactory;

        public ValidatingProfilePipelineLoadersJobFactory(IValidationJob<IWarehouseUsageRuleSet> validationJob,
            IProfilePipelineLoadersJobFactory profilePipelineLoadersJobFactory)
        {
            this.validationJob = validationJob;
            this.profilePipelineLoadersJobFactory = profilePipelineLoadersJobFactory;
        }

        public IValidatingProfilePipelineLoadersJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines)
        {
            // The same injected validation job instance goes into every job this factory creates.
            return new ValidatingProfilePipelineLoadersJob(validationJob, profilePipelineLoadersJobFactory.CreateJob(pipelines));
        }
    }
}
