using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest;

/// <summary>
/// Adds a new recognised entity output column to a REST step with entity recognition configuration.
/// </summary>
[UsedInTypeScript]
public class AddRecognizedEntityCommand : IAsyncCommand
{
    private readonly IPipeline _pipeline;
    private readonly IAddColumnStepCascader _addColumnStepCascader;
    private readonly IValidationRunner _validationRunner;

    /// <summary>
    /// Initializes a new instance of the <see cref="AddRecognizedEntityCommand"/> class.
    /// </summary>
    /// <param name="pipeline">The pipeline containing the REST step.</param>
    /// <param name="addColumnStepCascader">The cascader used to propagate new output columns downstream.</param>
    /// <param name="validationRunner">The validation runner.</param>
    public AddRecognizedEntityCommand(
        IPipeline pipeline,
        IAddColumnStepCascader addColumnStepCascader,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _addColumnStepCascader = addColumnStepCascader;
        _validationRunner = validationRunner;
    }

    /// <summary>
    /// The unique identifier of the pipeline step.
    /// </summary>
    public required Guid StepId { get; set; }

    /// <summary>
    /// The column ID that the new recognised entity output column will be derived from.
    /// </summary>
    public required string ColumnId { get; set; }

    /// <inheritdoc />
    public Task Execute()
    {
        _validationRunner.RunAndValidate(InnerAddRecognizedEntity);
        return Task.CompletedTask;
    }

    private void InnerAddRecognizedEntity()
    {
        // The new entity is appended to a copy of the entity list; the settings are immutable
        // records, so the change only takes effect when the whole settings value is assigned back
        // to the step.
        var currentConfig = RestStep.RestSettings.EntityRecognitionConfiguration;
        var newEntity = RecognisedEntity.New(GetDefaultName(currentConfig), ColumnId);
        var newSettings = RestStep.RestSettings with
        {
            EntityRecognitionConfiguration = currentConfig
                with { Entities = [..currentConfig.Entities, newEntity] }
        };
        RestStep.RestSettings = newSettings;
        // Cascading runs after the settings are assigned so that later steps see the new output
        // column on this step.
        _addColumnStepCascader.CascadeAddColumnsAfterStep(
            [newEntity.OutputColumnConfiguration.OutputColumnId], RestStep, _pipeline);
    }

    /// <summary>
    /// Picks the lowest free "entity_N" display name, starting at 1. For example, with "entity_1"
    /// and "entity_3" taken, it returns "entity_2". Names that don't follow the pattern never block
    /// a number.
    /// </summary>
    private static string GetDefaultName(EntityRecognitionConfiguration configuration)
    {
        var existingNames = configuration.Entities
            .Select(ent => ent.OutputColumnConfiguration.Name.Display.Value)
            .ToHashSet();
        return Enumerable.Range(1, int.MaxValue)
            .Select(i => $"entity_{i}")
            .First(name => !existingNames.Contains(name));
    }

    /// <summary>
    /// Casting throws if the step is not a REST step, so each command requires StepId to name one.
    /// </summary>
    private IRestStep RestStep => (IRestStep)_pipeline[StepId];
}
