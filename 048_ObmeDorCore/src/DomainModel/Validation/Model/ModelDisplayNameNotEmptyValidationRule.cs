using System;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the model has a non-empty display name.
/// </summary>
public class ModelDisplayNameNotEmptyValidationRule : NameNotEmptyValidationRule
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDisplayNameNotEmptyValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    public ModelDisplayNameNotEmptyValidationRule(IValidationContext validationContext)
        : base(validationContext)
    {
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public override Enum Code
    {
        get
        {
            return ValidationCode.EmptyModelDisplayName;
        }
    }

    /// <summary>
    /// Gets the name to check.
    /// </summary>
    protected override string DisplayName
    {
        get
        {
            // This checks the default-culture display value only. Translations in other cultures
            // are not checked.
            return ValidationContext.Model.Name.Display.DefaultCultureValue;
        }
    }
}
