/*
 * Validation rule that passes when a model name checker from the factory accepts the model's
 * database name; the same name fills the message.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.Model;

public class ModelDatabaseNameValidationRule : IValidationRule
{
    private readonly IModelNameCheckerFactory _nameCheckerFactory;
    private readonly IReadOnlyModel _model;

    public ModelDatabaseNameValidationRule(
        IValidationContext validationContext,
        IModelNameCheckerFactory nameCheckerFactory,
        IReadOnlyModel model)
    {
        _nameCheckerFactory = nameCheckerFactory;
        _model = model;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.InvalidModelDatabaseName;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_model.Name.Database);

    /// <summary>
    /// A new checker is obtained from the factory on every call and is used only for this one name.
    /// </summary>
    public bool? Validate()
    {
        return _nameCheckerFactory
            .CreateModelNameChecker()
            .IsNameValid((string)_model.Name.Database);
    }
}
