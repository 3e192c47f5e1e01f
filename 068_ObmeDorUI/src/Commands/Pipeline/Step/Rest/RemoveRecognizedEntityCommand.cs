using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest;

/// <summary>
/// Removes a recognised entity output column from a REST step with entity recognition configuration.
/// </summary>
[UsedInTypeScript]
public class RemoveRecognizedEntityCommand : IAsyncCommand
{
    private readonly IPipeline _pipeline;
    private readonly IRemoveColumnsCascader _removeColumnsCascader;
    private readonly IValidationRunner _validationRunner;

    /// <summary>
    /// Initializes a new instance of the <see cref="RemoveRecognizedEntityCommand"/> class.
    /// </summary>
    /// <param name="pipeline">The pipeline containing the step.</param>
    /// <param name="removeColumnsCascader">The cascader used to remove the column from downstream steps.</param>
    /// <param name="validationRunner">The validation runner.</param>
    public RemoveRecognizedEntityCommand(
        IPipeline pipeline,
        IRemoveColumnsCascader removeColumnsCascader,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _removeColumnsCascader = removeColumnsCascader;
        _validationRunner = validationRunner;
    }

    /// <summary>
    /// The unique identifier of the pipeline step.
    /// </summary>
    public Guid StepId { get; set; }

    /// <summary>
    /// The index of the recognised entity to remove in the configuration.
    /// </summary>
    public int EntityIndex { get; set; }

    /// <inheritdoc />
    public Task Execute()
    {
        _validationRunner.RunAndValidate(InnerRemoveRecognizedEntity);
        return Task.CompletedTask;
    }

    private void InnerRemoveRecognizedEntity()
    {
        var currentConfig = RestStep.RestSettings.EntityRecognitionConfiguration;
        // Indexing throws if EntityIndex is outside the entity list.
        var removedEntity = currentConfig.Entities[EntityIndex];
        var newSettings = RestStep.RestSettings with
        {
            EntityRecognitionConfiguration = currentConfig with
            {
                Entities = [..currentConfig.Entities.Where(e => e != removedEntity)]
            }
        };
        RestStep.RestSettings = newSettings;
        // The column is removed from this step and from later steps after the settings are
        // updated, so the configuration no longer lists it.
        _removeColumnsCascader.RemoveFromStep(
            _pipeline, StepId,
            [removedEntity.OutputColumnConfiguration.OutputColumnId]);
    }

    private IRestStep RestStep => (IRestStep)_pipeline[StepId];
}
