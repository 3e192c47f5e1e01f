/*
 * Builds the schema view model for classification steps on top of StepSchemaViewModelFactoryBase,
 * which receives the factories, the step and the pipeline.
 */
namespace ObmeDor.UI.Models.Step;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

public class ClassificationStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IClassificationStep>
{
    private readonly IPipelineTableSchema previousStepSchema;

    public ClassificationStepSchemaViewModelFactory(
        IOutColumnViewModelFactory outColumnViewModelFactory,
        IColumnViewModelFactory columnViewModelFactory,
        IClassificationStep step,
        IPipelineTableSchema previousStepSchema,
        IPipeline pipeline)
        : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
    {
        this.previousStepSchema = previousStepSchema;
    }

    /// <summary>
    /// The step's input columns are taken from the previous step's schema, which is passed in at
    /// construction.
    /// </summary>
    protected override IPipelineTableSchema InSchema => previousStepSchema;
}
