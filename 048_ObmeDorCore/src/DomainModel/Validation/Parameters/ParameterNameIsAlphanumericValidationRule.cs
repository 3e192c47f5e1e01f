/*
 * Error rule requiring a parameter name made only of ASCII letters and digits; the offending name
 * is passed as the message argument.
 */
using System;
using System.Text.RegularExpressions;

using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Parameters;

internal class ParameterNameIsAlphanumericValidationRule : IValidationRule
{
    /// <summary>
    /// Anchored at both ends, so "Sales2" passes while "Sales_2" or "Net Sales" fail.
    /// </summary>
    private static readonly Regex NameRegex = new Regex("^[a-zA-Z0-9]+$");

    public ParameterNameIsAlphanumericValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.ParameterNameIsNotAlphanumeric;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(ValidationContext.Parameter.Name.Value);

    /// <summary>
    /// An empty name yields null, which leaves that case to the missing-name rule instead of
    /// reporting it twice.
    /// </summary>
    public bool? Validate() =>
        ValidationContext.Parameter.Name.Value.IsNullOrEmpty()
            ? (bool?)null
            : NameRegex.IsMatch(ValidationContext.Parameter.Name.Value);
}
