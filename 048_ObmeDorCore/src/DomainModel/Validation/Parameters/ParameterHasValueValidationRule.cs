/*
 * Validation rule that reports an error when the context's parameter has a missing or empty value.
 */
using System;

using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Parameters;

internal class ParameterHasValueValidationRule : IValidationRule
{
    public ParameterHasValueValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.ParameterMissingValue;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments();
    /// <summary>
    /// Passes when the value has text; an empty value always fails here, while other rules return
    /// null for it.
    /// </summary>
    public bool? Validate() => !ValidationContext.Parameter.Value.IsNullOrEmpty();
}
