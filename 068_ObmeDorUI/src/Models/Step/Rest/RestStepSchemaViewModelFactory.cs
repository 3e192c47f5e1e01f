/*
 * Builds the schema view model for a REST step on top of the shared base factory, taking its input
 * schema from the table schema handed in for the preceding step rather than working it out from
 * the step.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Models.Step.Rest
{
    public class RestStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IRestStep>
    {
        /// <summary>
        /// Held for the factory's lifetime and exposed only through InSchema.
        /// </summary>
        private readonly IPipelineTableSchema _pipelineTableSchema;

        public RestStepSchemaViewModelFactory(
            IOutColumnViewModelFactory outColumnViewModelFactory,
            IColumnViewModelFactory columnViewModelFactory,
            IRestStep step,
            IPipelineTableSchema previousStepSchema,
            IPipeline pipeline) : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
        {
            _pipelineTableSchema = previousStepSchema;
        }

        protected override IPipelineTableSchema InSchema => _pipelineTableSchema;
    }
}
