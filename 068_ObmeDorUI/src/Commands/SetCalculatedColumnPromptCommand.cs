/*
 * Sets the prompt of a calculated column in one step of the injected pipeline, running the lookup
 * and the update inside the validation runner. Only SQL-expression calculation settings take a
 * prompt, and the other two setting kinds throw. Revert does nothing.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetCalculatedColumnPromptCommand(IPipeline pipeline, IValidationRunner validationRunner) : ICommand
{
    private readonly IPipeline _pipeline = pipeline;
    private readonly IValidationRunner _validationRunner = validationRunner;

    public required Guid StepId { get; set; }
    public required string ColumnId { get; set; }
    public required string Prompt { get; set; }

    public void Execute() =>
        _validationRunner.RunAndValidate(ExecuteWithValidation);

    public void Revert() {}

    private void ExecuteWithValidation() =>
#pragma warning disable MA0146
        (_pipeline.State.Steps.First(s => s.Id == StepId)
            .CalculationTransformSettings.GetColumnSettings(new(ColumnId))
                ?? throw new InvalidOperationException("Calculated column not found.")).Switch(
                sqlExpression => sqlExpression.Prompt = Prompt,
                ThrowInvalidOperation,
                ThrowInvalidOperation
            );
#pragma warning restore MA0146

    private static void ThrowInvalidOperation(ICalculationSettings setting)
    {
        // The message names the runtime settings type that was rejected.
        throw new InvalidOperationException($"Cannot set the {nameof(SqlExpressionCalculationSettings.Prompt)} of a {setting.GetType().Name}");
    }
}
