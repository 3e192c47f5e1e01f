/*
 * Sets the aggregation type of one input column on an aggregate step. It adds new column settings
 * when the step has none for that column and otherwise changes the type on the existing settings.
 * Execute runs this choice through the validation runner.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class UpdateAggregationTypeCommand : ICommand
{
    private readonly IPipeline _pipeline;
    private readonly IAggregationUpdater _aggregationUpdater;
    private readonly IValidationRunner _validationRunner;

    /// <summary>
    /// Backing store for InColumnId, kept as a ColumnId so InnerExecute can pass it straight to the
    /// settings lookup.
    /// </summary>
    private ColumnId _inColumnId;
    public UpdateAggregationTypeCommand(IPipeline pipeline,
        IAggregationUpdater aggregationUpdater,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _aggregationUpdater = aggregationUpdater;
        _validationRunner = validationRunner;
    }

    public Guid StepId { get; set; }
    /// <summary>
    /// Exposed as a string but stored as a ColumnId, which the setter builds from each assigned
    /// value.
    /// </summary>
    public string InColumnId
    {
        get => _inColumnId.Value;
        set => _inColumnId = new ColumnId(value);
    }

    public ColumnAggregationType AggregationType { get; set; }

    public void Execute()
        => _validationRunner.RunAndValidate(InnerExecute);

    public void Revert()
        => throw new NotImplementedException();

    private void InnerExecute()
    {
        // The cast throws if the step with StepId is not an IAggregateStep.
        var aggregateStep = (IAggregateStep)_pipeline[StepId];
        var existingAggregation = aggregateStep.AggregateSettings.GetColumnSettings(_inColumnId);
        // Example: the first call for column A with type T1 finds no settings and adds (A, T1); a
        // later call for A with T2 finds those settings and only changes their type.
        if (existingAggregation == null)
        {
            _aggregationUpdater.AddAggregation(aggregateStep, new AggregationColumnSettings(_inColumnId, AggregationType));
        }
        else
        {
            _aggregationUpdater.SetAggregation(aggregateStep, existingAggregation, AggregationType);
        }
    }
}
