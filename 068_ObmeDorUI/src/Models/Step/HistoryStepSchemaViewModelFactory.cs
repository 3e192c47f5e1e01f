/*
 * Supplies the input schema for a history step, which is the previous step's schema.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Models.Step
{
    /// <summary>
    /// The column factories, step and pipeline go to the base class. InSchema is fixed at
    /// construction to the schema passed as previousStepSchema.
    /// </summary>
    public class HistoryStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IHistoryStep>
    {
        public HistoryStepSchemaViewModelFactory(
            IOutColumnViewModelFactory outColumnViewModelFactory,
            IColumnViewModelFactory columnViewModelFactory,
            IHistoryStep step,
            IPipelineTableSchema previousStepSchema,
            IPipeline pipeline) : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
        {
            InSchema = previousStepSchema;
        }

        protected override IPipelineTableSchema InSchema { get; }
    }
}
