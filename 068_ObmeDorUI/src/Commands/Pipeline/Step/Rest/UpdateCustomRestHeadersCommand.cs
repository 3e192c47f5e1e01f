using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.UI.Models.Step.Rest;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest;

/// <summary>
/// Updates the custom REST headers for a custom REST step.
/// </summary>
[UsedInTypeScript]
public class UpdateCustomRestHeadersCommand : IAsyncCommand
{
    private readonly IPipeline _pipeline;
    private readonly IValidationRunner _validationRunner;

    /// <summary>
    /// Initializes a new instance of the <see cref="UpdateCustomRestHeadersCommand"/> class.
    /// </summary>
    /// <param name="pipeline">The pipeline containing the step.</param>
    /// <param name="validationRunner">The validation runner.</param>
    public UpdateCustomRestHeadersCommand(
        IPipeline pipeline,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _validationRunner = validationRunner;
    }

    /// <summary>
    /// The unique identifier of the pipeline step.
    /// </summary>
    public required Guid StepId { get; set; }

    /// <summary>
    /// The new headers to apply.
    /// </summary>
    public required IReadOnlyList<HeaderViewModel> Headers { get; set; }

    /// <inheritdoc />
    public Task Execute()
    {
        _validationRunner.RunAndValidate(UpdateCustomConfiguration);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The headers replace the whole existing header list rather than being merged with it. An
    /// empty list clears all custom headers.
    /// </summary>
    private void UpdateCustomConfiguration()
    {
        var newSettings = RestStep.RestSettings with
        {
            CustomRestConfiguration = CreateUpdatedConfig(Headers, RestStep)
        };
        RestStep.RestSettings = newSettings;
    }

    private static CustomRestConfiguration CreateUpdatedConfig(
        IReadOnlyList<HeaderViewModel> headers, IRestStep step)
    {
        // Only Headers changes. Query parameters and the other custom settings are carried over by
        // the 'with' copy.
        return step.RestSettings.CustomRestConfiguration with
        {
            Headers = [..headers.Select(header => new CustomHeader(header.Key, header.Value))]
        };
    }

    private IRestStep RestStep => (IRestStep)_pipeline[StepId];
}
