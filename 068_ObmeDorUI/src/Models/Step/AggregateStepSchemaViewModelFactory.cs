/*
 * Supplies the input schema for an aggregate step, which is the schema of the step before it. The
 * shared base class gets the column factories, the step and the pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Models.Step;

/// <summary>
/// The previous step's schema is stored once when the object is built, and InSchema returns it
/// unchanged.
/// </summary>
public class AggregateStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IAggregateStep>
{
    private readonly IPipelineTableSchema _inSchema;

    public AggregateStepSchemaViewModelFactory(
        IOutColumnViewModelFactory outColumnViewModelFactory,
        IColumnViewModelFactory columnViewModelFactory,
        IAggregateStep step, 
        IPipelineTableSchema previousStepSchema,
        IPipeline pipeline) : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
    {
        _inSchema = previousStepSchema;
    }    
    
    protected override IPipelineTableSchema InSchema => _inSchema;
}
