/*
 * Replaces the whole query parameter list of a REST step's custom configuration with one built
 * from update requests, so any parameter left out of the request is dropped. Execute runs the
 * update through the validation runner. The step's settings are copied with a new custom
 * configuration, and each request becomes a key paired with either a literal value or a reference
 * to a column in the step's input schema.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step.Rest;
using ObmeDor.UICommon.Validation;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest;

/// <summary>
/// Updates the custom REST query parameters for a custom REST step.
/// </summary>
[UsedInTypeScript]
public class UpdateRestQueryParametersCommand : IAsyncCommand
{
    private readonly IPipeline _pipeline;
    private readonly IValidationRunner _validationRunner;

    /// <summary>
    /// Initializes a new instance of the <see cref="UpdateRestQueryParametersCommand"/> class.
    /// </summary>
    /// <param name="pipeline">The pipeline containing the step.</param>
    /// <param name="validationRunner">The validation runner.</param>
    public UpdateRestQueryParametersCommand(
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
    /// The new query parameters to apply.
    /// </summary>
    public required IReadOnlyList<RestQueryParameterUpdateRequest> QueryParameters { get; set; }

    /// <inheritdoc />
    public Task Execute()
    {
        _validationRunner.RunAndValidate(UpdateCustomConfiguration);
        return Task.CompletedTask;
    }

    private void UpdateCustomConfiguration()
    {
        var newSettings = RestStep.RestSettings with
        {
            CustomRestConfiguration = CreateUpdatedConfig(QueryParameters, RestStep)
        };
        // The settings are copied rather than changed in place, so the update only reaches the
        // step once the new copy is assigned back here.
        RestStep.RestSettings = newSettings;
    }

    private static CustomRestConfiguration CreateUpdatedConfig(
        IReadOnlyList<RestQueryParameterUpdateRequest> queryParameters, IRestStep step)
    {
        // The projection is lazy and is only evaluated by the collection spread below, which keeps
        // the parameters in request order.
        var customQueryParameters = queryParameters.Select(
            parameter => CreateQueryParameter(parameter, step));
        return step.RestSettings.CustomRestConfiguration with
        {
            QueryParameters = [..customQueryParameters]
        };
    }

    private static CustomQueryParameter CreateQueryParameter(
        RestQueryParameterUpdateRequest parameter, IRestStep step)
    {
        var key = parameter.Key;
        // A column value is looked up by ID in the step's input schema. Any other value type
        // throws before the step's settings are replaced, so the step is left unchanged.
        IQueryValue value = parameter.ValueType switch
        {
            QueryValueType.Literal => new QueryLiteralValue(parameter.Literal),
            QueryValueType.Column  => new QueryColumnValue(
                parameter.ColumnId.Safe(
                    columnId => new LocalColumnReference(
                        step.InputSchema[new ColumnId(columnId)]))),
            _ => throw new ArgumentOutOfRangeException(nameof(parameter.ValueType))
        };
        return new CustomQueryParameter(key, value);
    }

    /// <summary>
    /// This looks the step up again on every access, and the cast throws if the step is not a REST
    /// step.
    /// </summary>
    private IRestStep RestStep => (IRestStep)_pipeline[StepId];
}
