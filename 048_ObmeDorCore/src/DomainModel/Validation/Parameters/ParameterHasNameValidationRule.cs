/*
 * Validation rule that reports an error when the context's parameter has a missing or empty name.
 */
using System;

using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Parameters;

public class ParameterHasNameValidationRule : IValidationRule
{
    public ParameterHasNameValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.ParameterMissingName;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments();
    /// <summary>
    /// Passes when the name's value has text; unlike the rules that skip empty names, this one
    /// never returns null.
    /// </summary>
    public bool? Validate() => !ValidationContext.Parameter.Name.Value.IsNullOrEmpty();
}
