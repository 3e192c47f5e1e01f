using System;
using GarmeFen.Core;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the model has a valid time zone.
/// </summary>
public class ModelHasTimeZoneValidationRule : IValidationRule
{
    private ITimeZoneProvider timeZoneProvider;
    private IReadOnlyModel model;

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelHasTimeZoneValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="timeZoneProvider">The time zone provider.</param>
    /// <param name="model">The model.</param>
    public ModelHasTimeZoneValidationRule(IValidationContext validationContext, ITimeZoneProvider timeZoneProvider, IReadOnlyModel model)
    {
        this.timeZoneProvider = timeZoneProvider;
        this.model = model;

        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.InvalidTimeZone;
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
            // The explicit string conversion depends on TimeZoneId's type, so the message shows
            // its string form.
            return new StringFormatArguments((string)model.TimeZoneId);
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // This uses the model given to the constructor, not ValidationContext.Model. The two can
        // differ if a caller passes different objects.
        return timeZoneProvider.Exists(model.TimeZoneId);
    }
}
