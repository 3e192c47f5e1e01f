using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step.Rest;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest;

/// <summary>
/// Changes the REST endpoint of a pipeline step and updates output columns accordingly.
/// </summary>
[UsedInTypeScript]
public class ChangeRestEndpointCommand : IAsyncCommand
{
    private readonly IPipeline _pipeline;
    private readonly IRemoveColumnsCascader _removeColumnsCascader;
    private readonly IAddColumnStepCascader _addColumnStepCascader;
    private readonly IRestSchemaProvider _schemaProvider;
    private readonly IValidationRunner _validationRunner;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChangeRestEndpointCommand"/> class.
    /// </summary>
    /// <param name="pipeline">The pipeline containing the REST step.</param>
    /// <param name="removeColumnsCascader">The cascader used to remove columns from the step.</param>
    /// <param name="addColumnStepCascader">The cascader used to propagate new columns downstream.</param>
    /// <param name="schemaProvider">The REST schema provider used to resolve mapped outputs.</param>
    /// <param name="validationRunner">The validation runner.</param>
    public ChangeRestEndpointCommand(
        IPipeline pipeline,
        IRemoveColumnsCascader removeColumnsCascader,
        IAddColumnStepCascader addColumnStepCascader,
        IRestSchemaProvider schemaProvider,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _removeColumnsCascader = removeColumnsCascader;
        _addColumnStepCascader = addColumnStepCascader;
        _schemaProvider = schemaProvider;
        _validationRunner = validationRunner;
    }

    /// <summary>
    /// The unique identifier of the pipeline step.
    /// </summary>
    public Guid StepId { get; set; }

    /// <summary>
    /// The new REST endpoint type.
    /// </summary>
    public RestEndpointViewType EndpointType { get; set; }

    /// <inheritdoc />
    public Task Execute()
    {
        _validationRunner.RunAndValidate(ChangeRestEndpoint);
        return Task.CompletedTask;
    }

    private void ChangeRestEndpoint()
    {
        var step = (IRestStep)_pipeline[StepId];
        // The old mapped outputs must be read before the endpoint changes, because they are
        // derived from the settings and would otherwise be lost.
        var existingResultColumns = GetResultColumns(step.RestSettings);
        step.RestSettings = step.RestSettings with
        {
            RestEndpointType = FromViewModel(EndpointType)
        };
        var newResultColumns = GetResultColumns(step.RestSettings);

        // Old columns are removed only when there were any, and before the new ones are added, so
        // downstream steps never hold both sets. If an endpoint maps no outputs, the add call gets
        // an empty list.
        if (existingResultColumns.Any())
            _removeColumnsCascader.RemoveFromStep(_pipeline, step.Id, existingResultColumns);

        _addColumnStepCascader.CascadeAddColumnsAfterStep(newResultColumns, step, _pipeline);
    }

    private IReadOnlyList<ColumnId> GetResultColumns(RestSettings settings)
    {
        return [.._schemaProvider.GetMappedOutputs(settings).Select(output => output.StepOutputColumn.OutputColumnId)];
    }

    /// <summary>
    /// Every view type must have a branch here. An unmapped value throws
    /// ArgumentOutOfRangeException inside the validation run.
    /// </summary>
    private static RestEndpointType FromViewModel(RestEndpointViewType type)
    {
        return type switch
        {
            RestEndpointViewType.Geocoding          => RestEndpointType.Geocoding,
            RestEndpointViewType.SentimentAnalysis  => RestEndpointType.SentimentAnalysis,
            RestEndpointViewType.PIIDetection       => RestEndpointType.PIIDetection,
            RestEndpointViewType.EntityRecognition  => RestEndpointType.EntityRecognition,
            RestEndpointViewType.OpenAI             => RestEndpointType.OpenAI,
            RestEndpointViewType.Custom             => RestEndpointType.Custom,
            _                                       => throw new ArgumentOutOfRangeException(nameof(type), type, null)
        };
    }
}
