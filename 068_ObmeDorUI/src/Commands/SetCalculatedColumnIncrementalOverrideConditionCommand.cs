/*
 * Sets the incremental override condition of one calculated column in a given pipeline step.
 * Inside the validation runner it finds the step by id and gets that column's calculation
 * settings. The condition goes to the updater only when the settings are the SQL expression kind;
 * the other two kinds throw.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

class SetCalculatedColumnIncrementalOverrideConditionCommand(
    IPipeline pipeline,
    IValidationRunner validationRunner,
    ISetCalculatedColumnIncrementalOverrideConditionUpdater setIncrementalOverrideConditionUpdater
) : ICommand
{
    private IPipeline mInnerPipeline = pipeline;
    private IValidationRunner mValidationRunner = validationRunner;
    private ISetCalculatedColumnIncrementalOverrideConditionUpdater setIncrementalOverrideConditionUpdater =
        setIncrementalOverrideConditionUpdater;

    public required Guid StepId { get; set; }
    public required string ColumnId { get; set; }
    public required string Condition { get; set; }

    public void Execute()
    {
        this.mValidationRunner.RunAndValidate(this.ExecuteWithValidation);
    }

    public void Revert() { }

    private void ExecuteWithValidation()
    {
        (
            this
                .mInnerPipeline.State.Steps.First(s => s.Id == StepId)
                .CalculationTransformSettings.GetColumnSettings(new ColumnId(ColumnId))
            ?? throw new InvalidOperationException("Calculated column not found")
        ).Switch(
            sqlExpression =>
                this.setIncrementalOverrideConditionUpdater.Update(sqlExpression, this.Condition),
            ThrowInvalidOperation,
            ThrowInvalidOperation
        );
    }

    /// <summary>
    /// Handles the settings kinds that take no condition; the message names the runtime type of the
    /// rejected setting.
    /// </summary>
    private static void ThrowInvalidOperation(ICalculationSettings setting)
    {
        throw new InvalidOperationException(
            "Cannot set the incremental override condition of a " + setting.GetType().Name
        );
    }
}
