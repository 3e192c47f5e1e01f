/*
 * Supplies the input schema for a common output step, which is the schema handed over from the
 * previous step.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Models.Step;

/// <summary>
/// The base class receives the column factories, the step and the pipeline. InSchema is set once in
/// the constructor, so later changes to the previous step are not reflected here.
/// </summary>
internal class CommonOutputStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<ICommonOutputStep>
{
    public CommonOutputStepSchemaViewModelFactory(
        IOutColumnViewModelFactory outColumnViewModelFactory,
        IColumnViewModelFactory columnViewModelFactory,
        ICommonOutputStep step,
        IPipelineTableSchema previousStepSchema,
        IPipeline pipeline) : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
    {
        InSchema = previousStepSchema;
    }    
    
    protected override IPipelineTableSchema InSchema { get; }
}
