/*
 * Sets a property of one column's translation view model in the injected pipeline. The base
 * SetPropertyCommand does the binding and undo through the property binder, and both Execute and
 * Revert run that base behaviour inside the validation runner.
 */
using ObmeDor.UI.Models.Step;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ColumnTranslationsSetPropertyCommand(
    IPipeline pipeline,
    IColumnTranslationViewModelFactory columnTranslationViewModelFactory,
    IValidationRunner validationRunner,
    IPelvazoPropertyBinder propertyBinder) : SetPropertyCommand<ColumnTranslationViewModel>(propertyBinder)
{
    private readonly IColumnTranslationViewModelFactory _columnTranslationViewModelFactory = columnTranslationViewModelFactory;
    private readonly IPipeline _pipeline = pipeline;
    private readonly IValidationRunner _validationRunner = validationRunner;
    public string ColumnId { get; set; } = null!;
    
    /// <summary>
    /// Calls the factory on every access rather than storing the result, so ColumnId must be set
    /// before Execute or Revert reads it.
    /// </summary>
    protected override ColumnTranslationViewModel Target => 
        _columnTranslationViewModelFactory.CreateColumnDescriptionViewModel(new ColumnId(ColumnId), _pipeline);
    

    public override void Execute() => _validationRunner.RunAndValidate(base.Execute);

    public override void Revert() => _validationRunner.RunAndValidate(base.Revert);
}
