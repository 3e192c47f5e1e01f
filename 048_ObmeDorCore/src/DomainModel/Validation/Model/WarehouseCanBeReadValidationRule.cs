using System;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that we can read the warehouse.
/// </summary>
internal class WarehouseCanBeReadValidationRule : IValidationRule
{
    private IWarehouseStatusChecker statusChecker;

    /// <summary>
    /// Initializes a new instance of the <see cref="WarehouseCanBeReadValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="statusChecker">The status checker.</param>
    public WarehouseCanBeReadValidationRule(IValidationContext validationContext, IWarehouseStatusChecker statusChecker)
    {
        this.statusChecker = statusChecker;

        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.WarehouseReadFailed;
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
            // The null-forgiving operator assumes this is read only after Validate has returned
            // false, which means FailureMessage is non-null.
            return new StringFormatArguments(statusChecker.WarehouseStatus.FailureMessage!);
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // Any non-null FailureMessage fails the rule, including an empty string. The status
        // checker supplies the status; this rule never catches exceptions itself.
        return statusChecker.WarehouseStatus.FailureMessage == null;
    }
}
