/*
 * Adds a SQL-expression calculation to one step of the injected pipeline, based on a column and
 * given the localized default calculation name. The caller sets StepId and ColumnId in the object
 * initializer. Execute hands DoExecute to the validation runner, and the updater makes the change
 * to the pipeline.
 */
using System;
using ObmeDor.UI.Localization;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddCalculationCommand : ICommand
{
    private IAddCalculationUpdater _addCalculationUpdater;
    private IValidationRunner _validationRunner;
    private IPipeline _pipeline;

    public AddCalculationCommand(IAddCalculationUpdater addCalculationUpdater, IValidationRunner validationRunner, IPipeline pipeline)
    {
        _addCalculationUpdater = addCalculationUpdater;
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public required Guid StepId { get; set; }

    public required string ColumnId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(DoExecute);
    }

    private void DoExecute()
    {
        // The string ColumnId is wrapped in the relational ColumnId type. The display name comes
        // from the localized calculation default, so every new calculation starts with the same
        // name.
        SqlExpressionCalculationSettings calculationSettings = new SqlExpressionCalculationSettings(new ObmeDor.Core.Relational.ColumnId(ColumnId), new ObmeDor.Core.DomainModel.DisplayName(ColumnText.Calculation_DefaultName));
        // The step is resolved from StepId through the pipeline indexer, and the updater receives
        // both the pipeline and that step.
        _addCalculationUpdater.AddCalculation(_pipeline, _pipeline[StepId], calculationSettings);
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
