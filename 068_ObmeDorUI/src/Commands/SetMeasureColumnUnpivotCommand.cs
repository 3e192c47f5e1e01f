/*
 * Binds an unpivot input column to one of the step's measure columns. It finds the unpivot step
 * and the matching measure, then passes them with the input column to the updater inside the
 * validation runner. Revert does nothing.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetMeasureColumnUnpivotCommand(
    IValidationRunner validationRunner,
    IPipeline pipeline,
    ISetUnpivotMeasureColumnUpdater setUnpivotMeasureColumnUpdater) : ICommand
{
    public required Guid StepId { get; set; }

    /// <summary>
    /// Unpivot input column
    /// </summary>
    public required string ColumnId { get; set; }

    /// <summary>
    /// Unpivot measure column
    /// </summary>
    public required string MeasureId { get; set; }


    public void Execute()
    {
        validationRunner.RunAndValidate(InnerExecute);
    }

    public void Revert()
    {
    }

    private void InnerExecute()
    {
        // The cast throws if the step with StepId isn't an unpivot step.
        var unpivotStep = (IUnpivotStep)pipeline[StepId];
        // MeasureId is compared with each measure's output column id; First throws if none
        // matches.
        var measure = unpivotStep.UnpivotSettings.MeasureColumnSettings.First(c => c.OutputColumnId == MeasureId);

        setUnpivotMeasureColumnUpdater.SetMeasureColumn(unpivotStep, new ColumnId(ColumnId), measure);
    }
}
