/*
 * Builds schema view models for an unpivot step by reusing the shared base factory. It supplies
 * only the input schema, which is the previous step's schema handed in at construction.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Models.Step;

public class UnpivotStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IUnpivotStep>
{
    private readonly IPipelineTableSchema _previousStepSchema;

    public UnpivotStepSchemaViewModelFactory(
        IOutColumnViewModelFactory outColumnViewModelFactory,
        IColumnViewModelFactory columnViewModelFactory,
        IUnpivotStep step,
        IPipelineTableSchema previousStepSchema,
        IPipeline pipeline)
        : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
    {
        _previousStepSchema = previousStepSchema;
    }

    /// <summary>
    /// The input schema is whatever the caller passed in; it is not read from the step.
    /// </summary>
    protected override IPipelineTableSchema InSchema => _previousStepSchema;
}
