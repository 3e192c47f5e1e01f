using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step.Rest;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest;

/// <summary>
/// Changes the OpenAI query type on a REST step and updates the configuration accordingly, then
/// cascades the change of the response output column downstream.
/// </summary>
[UsedInTypeScript]
public class ChangeOpenAIQueryTypeCommand : IAsyncCommand
{
    private readonly IPipeline _pipeline;
    private readonly IChangeColumnStepCascader _changeColumnStepCascader;
    private readonly IValidationRunner _validationRunner;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChangeOpenAIQueryTypeCommand"/> class.
    /// </summary>
    /// <param name="pipeline">The pipeline containing the REST step.</param>
    /// <param name="changeColumnStepCascader">The cascader used to propagate column changes downstream after the type change.</param>
    /// <param name="validationRunner">The validation runner.</param>
    public ChangeOpenAIQueryTypeCommand(
        IPipeline pipeline,
        IChangeColumnStepCascader changeColumnStepCascader,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _changeColumnStepCascader = changeColumnStepCascader;
        _validationRunner = validationRunner;
    }

    /// <summary>
    /// The unique identifier of the pipeline step.
    /// </summary>
    public required Guid StepId { get; set; }

    /// <summary>
    /// The new OpenAI query type.
    /// </summary>
    public required OpenAIQueryViewModelType ViewModelType { get; set; }

    /// <inheritdoc />
    public Task Execute()
    {
        _validationRunner.RunAndValidate(UpdateOpenAIConfiguration);
        // Cascading runs outside the validation runner and after the update, so it reads the
        // response column from the new settings. It starts from the step before this one, and
        // Last() throws when the REST step is first in the pipeline.
        _changeColumnStepCascader.CascadeColumnChangesAfterStep(
            _pipeline,
            _pipeline.Steps.Before(RestStep).Last().Id,
            RestStep.RestSettings.OpenAIConfiguration.ResponseOutputColumn.OutputColumnId);
        return Task.CompletedTask;
    }

    private void UpdateOpenAIConfiguration()
    {
        // Only the query type changes. The rest of the OpenAI configuration and settings are
        // copied over unchanged through nested 'with' expressions.
        var newSettings = RestStep.RestSettings with
        {
            OpenAIConfiguration = CreateUpdatedConfig(
                EnumTypeHelper.ConvertByName<OpenAIQueryType>(ViewModelType), RestStep)
        };
        RestStep.RestSettings = newSettings;
    }

    private static OpenAIConfiguration CreateUpdatedConfig(
        OpenAIQueryType queryType, IRestStep step)
    {
        return step.RestSettings.OpenAIConfiguration with
        {
            Query = UpdatedQueryModel(step.RestSettings.OpenAIConfiguration.Query, queryType)
        };
    }

    private static OpenAIQueryModel UpdatedQueryModel(
        OpenAIQueryModel queryModel,
        OpenAIQueryType queryType)
    {
        return queryModel with { QueryType = queryType };
    }

    private IRestStep RestStep => (IRestStep)_pipeline[StepId];
}
