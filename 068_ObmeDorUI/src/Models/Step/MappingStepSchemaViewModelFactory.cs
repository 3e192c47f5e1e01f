/*
 * Supplies the input schema for a mapping step, which is the previous step's schema.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Models.Step;

/// <summary>
/// The base class gets the column factories, step and pipeline. The stored previous schema is
/// returned as InSchema without any change.
/// </summary>
public class MappingStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IMappingStep>
{
    private readonly IPipelineTableSchema _inSchema;

    public MappingStepSchemaViewModelFactory(
        IOutColumnViewModelFactory outColumnViewModelFactory,
        IColumnViewModelFactory columnViewModelFactory,
        IMappingStep step, 
        IPipelineTableSchema previousStepSchema,
        IPipeline pipeline) : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
    {
        _inSchema = previousStepSchema;
    }    
    
    protected override IPipelineTableSchema InSchema => _inSchema;
}
