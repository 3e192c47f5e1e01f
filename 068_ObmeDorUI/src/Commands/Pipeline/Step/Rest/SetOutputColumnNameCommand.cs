using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest;

/// <summary>
/// Sets the name of an output column on a step by delegating to the view model name setter.
/// </summary>
[UsedInTypeScript]
public class SetOutputColumnNameCommand : IAsyncCommand
{
    private readonly IValidationRunner _validationRunner;
    private readonly IOutColumnViewModelFactory _outColumnViewModelFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetOutputColumnNameCommand"/> class.
    /// </summary>
    /// <param name="validationRunner">The validation runner.</param>
    /// <param name="outColumnViewModelFactory">The factory used to resolve output column view models.</param>
    public SetOutputColumnNameCommand(
        IValidationRunner validationRunner,
        IOutColumnViewModelFactory outColumnViewModelFactory)
    {
        _validationRunner = validationRunner;
        _outColumnViewModelFactory = outColumnViewModelFactory;
    }

    /// <summary>
    /// The unique identifier of the pipeline step.
    /// </summary>
    public required Guid StepId { get; set; }

    /// <summary>
    /// The column ID whose name is being set.
    /// </summary>
    public required string ColumnId { get; set; }

    /// <summary>
    /// The new name for the column.
    /// </summary>
    public required string Name { get; set; }

    /// <inheritdoc />
    public Task Execute()
    {
        _validationRunner.RunAndValidate(SetColumnName);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The rename goes through the output-column view model's Name setter. That setter decides how
    /// the name is validated and applied, so this command works for any step type the factory
    /// supports, not just REST.
    /// </summary>
    private void SetColumnName()
    {
        // ColumnId arrives as a string from the client and is wrapped in a ColumnId here.
        var columnViewModel = _outColumnViewModelFactory.CreateOutColumnModel(
            StepId, new ColumnId(ColumnId));
        columnViewModel.Name = Name;
    }
}
