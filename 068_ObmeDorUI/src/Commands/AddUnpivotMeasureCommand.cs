/*
 * Adds a measure for one column to an unpivot step of the pipeline, named with the localized
 * unpivot default name. The work runs through the validation runner.
 */
using System;
using ObmeDor.UI.Localization;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddUnpivotMeasureCommand : ICommand
{
    private IPipeline _pipeline;
    private IValidationRunner _validationRunner;
    private IAddUnpivotMeasureUpdater _addUnpivotMeasureUpdater;

    public AddUnpivotMeasureCommand(IPipeline pipeline, IValidationRunner validationRunner, IAddUnpivotMeasureUpdater addUnpivotMeasureUpdater)
    {
        _pipeline = pipeline;
        _validationRunner = validationRunner;
        _addUnpivotMeasureUpdater = addUnpivotMeasureUpdater;
    }

    public Guid StepId { get; set; }

    public string ColumnId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(InnerExecute);
    }

    /// <summary>
    /// Revert is empty, so the added measure is not removed.
    /// </summary>
    public void Revert()
    {
    }

    private void InnerExecute()
    {
        // The step found by StepId is cast to IUnpivotStep. A step of any other kind makes the
        // cast throw InvalidCastException inside the validation runner.
        IUnpivotStep unpivotStep = (IUnpivotStep)_pipeline[StepId];
        _addUnpivotMeasureUpdater.AddUnpivotMeasure(unpivotStep, new ObmeDor.Core.Relational.ColumnId(ColumnId), PipelineText.Unpivot_Add_DefaultName);
    }
}
