using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Models.Step.Forecasting;

/// <summary>
/// Schema view-model factory for a forecasting step (written from StepSchemaViewModelFactory's call,
/// in the shape of its classification and REST siblings): the input schema is the one the previous
/// step produces.
/// </summary>
public class ForecastingStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IForecastingStep>
{
    private readonly IPipelineTableSchema previousStepSchema;

    public ForecastingStepSchemaViewModelFactory(
        IOutColumnViewModelFactory outColumnViewModelFactory,
        IColumnViewModelFactory columnViewModelFactory,
        IForecastingStep step,
        IPipelineTableSchema previousStepSchema,
        IPipeline pipeline)
        : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
    {
        this.previousStepSchema = previousStepSchema;
    }

    protected override IPipelineTableSchema InSchema => previousStepSchema;
}
