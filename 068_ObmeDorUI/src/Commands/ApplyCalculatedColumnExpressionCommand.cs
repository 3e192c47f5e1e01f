/*
 * Applies the calculated-column expression for one column of one pipeline step, asynchronously.
 * Execute returns the task from the validation runner's async variant, which wraps the task
 * produced by the applier. StepId and ColumnId are required and must be set in the object
 * initializer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ApplyCalculatedColumnExpressionCommand : IAsyncCommand
{
    private IValidationRunner _validationRunner;
    private ICalculatedColumnExpressionApplier _calculatedColumnExpressionApplier;
    private IPipeline _pipeline;

    public ApplyCalculatedColumnExpressionCommand(IValidationRunner validationRunner, ICalculatedColumnExpressionApplier calculatedColumnExpressionApplier, IPipeline pipeline)
    {
        _validationRunner = validationRunner;
        _calculatedColumnExpressionApplier = calculatedColumnExpressionApplier;
        _pipeline = pipeline;
    }

    public required Guid StepId { get; set; }

    public required string ColumnId { get; set; }

    public Task Execute()
    {
        return _validationRunner.RunAndValidateAsync(ExecuteWithValidation);
    }

    private Task ExecuteWithValidation()
    {
        // CancellationToken.None is passed, so this command offers no way to cancel the apply. The
        // step is passed by id rather than resolved here.
        return _calculatedColumnExpressionApplier.Apply(_pipeline, StepId, new ObmeDor.Core.Relational.ColumnId(ColumnId), CancellationToken.None);
    }
}
