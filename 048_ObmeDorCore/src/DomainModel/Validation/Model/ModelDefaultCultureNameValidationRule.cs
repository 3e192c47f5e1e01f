using System;
using System.Linq;
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the model has a non-empty default culture name.
/// </summary>
public class ModelDefaultCultureNameValidationRule : IValidationRule
{
    private ICulturesProvider cultureProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDefaultCultureNameValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="cultureProvider">The culture provider.</param>
    public ModelDefaultCultureNameValidationRule(IValidationContext validationContext, ICulturesProvider cultureProvider)
    {
        this.cultureProvider = cultureProvider;

        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.InvalidModelDefaultCultureName;
        }
    }

    /// <summary>
    /// Gets the current validation context.
    /// </summary>
    public IValidationContext ValidationContext { get; }

    /// <summary>
    /// Gets the severity of a validation result if it fails.
    /// </summary>
    public Severity Severity
    {
        get
        {
            return Severity.Error;
        }
    }

    /// <summary>
    /// Gets a list of arguments to use for formatting the validation message.
    /// </summary>
    public IStringFormatArguments MessageArguments
    {
        get
        {
            // The model's own culture name goes into the message, so a null or misspelt name is
            // shown to the user as it stands.
            return new StringFormatArguments(ValidationContext.Model.DefaultCultureName);
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // The match is an exact, case-sensitive string comparison against the provider's list. A
        // null or empty name fails unless the provider lists a culture with that name. An empty
        // provider list always fails.
        return cultureProvider.AllCultures.Any(c => c.Name == ValidationContext.Model.DefaultCultureName);
    }
}
