/*
 * Sets the SQL expression of a calculated column in a pipeline step. It looks up the column's
 * settings and accepts only the SQL-expression kind. Each token the client sent is resolved into a
 * pipeline reference state: first from the model's pipelines by id, otherwise from a dependency
 * already stored on the column, matched by name. The updater then gets the new expression text
 * with those references. Revert does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

internal class SetCalculatedColumnExpressionCommand(
    IPipeline pipeline,
    IValidationRunner validationRunner,
    IReadOnlyModel model,
    IPipelineReferenceStateFactory pipelineReferenceStateFactory,
    ISetCalculatedColumnExpressionUpdater setCalculatedColumnExpressionUpdater) : ICommand
{
    public required Guid StepId { get; set; }
    public required string ColumnId { get; set; }
    public required string Expression { get; set; }
    public required IEnumerable<PipelineReferenceViewModel> Tokens { get; set; }

    public void Execute()
    {
        validationRunner.RunAndValidate(ExecuteWithValidation);
    }

    public void Revert()
    {
        
    }
    
    private void ExecuteWithValidation()
    {
        // First throws if no step has StepId, and a null result for the column id becomes an
        // InvalidOperationException.
        var column = pipeline.State.Steps.First(s => s.Id == this.StepId).CalculationTransformSettings.GetColumnSettings(new ColumnId(this.ColumnId)) ?? throw new InvalidOperationException("Calculated column not found.");

        // Switch picks the handler for the settings' kind: only the first, SQL expression, goes
        // on, and the other two kinds throw.
        column.Switch(
            sqlExpression =>
            {
                // Select is lazy, so the lookups run only when the sequence is enumerated, not at
                // this line.
                var references = this.Tokens.Select(
                    r => this.FindReferenceFromModel(r)
                         ?? FindReferenceFromStoredState(r, sqlExpression));
                setCalculatedColumnExpressionUpdater.Update(sqlExpression, this.Expression, references);
            },
            ThrowInvalidOperation,
            ThrowInvalidOperation);
    }

    private IPipelineReferenceState? FindReferenceFromModel(PipelineReferenceViewModel reference)
        => model.AllPipelines
             .FirstOrNone(p => p.Id == reference.Id)
             .Select(pipelineReferenceStateFactory.CreateReferenceState)
             .OrNull();

    /// <summary>
    /// Fallback when the model has no pipeline with the token's id. First throws if no stored
    /// dependency has the token's name.
    /// </summary>
    private static IPipelineReferenceState FindReferenceFromStoredState(PipelineReferenceViewModel reference, SqlExpressionCalculationSettings state)
        => state.Dependencies.First(p => p.Name == reference.Name);


    /// <summary>
    /// Shared handler for both non-SQL kinds; the message names the settings' runtime type.
    /// </summary>
    private static void ThrowInvalidOperation(ICalculationSettings setting)
    {
        throw new InvalidOperationException("Cannot set the Expression of a " + setting.GetType().Name);
    }
}
