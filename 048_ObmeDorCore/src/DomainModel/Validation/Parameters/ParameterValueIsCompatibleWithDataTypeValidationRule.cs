/*
 * Error rule checking, through the injected judge, that a parameter's value can be converted to
 * its declared data type.
 */
using System;

using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Parameters;

internal class ParameterValueIsCompatibleWithDataTypeValidationRule : IValidationRule
{
    private readonly ICanConvertValueJudge _converterJudge;

    public ParameterValueIsCompatibleWithDataTypeValidationRule(IValidationContext validationContext,
        ICanConvertValueJudge converterJudge)
    {
        _converterJudge = converterJudge;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.ParameterValueIsNotCompatibleWithDataType;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    /// <summary>
    /// The message gets the raw value first and the data type's friendly name second.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(ValidationContext.Parameter.Value).Add(ValidationContext.Parameter.DataType
            .FriendlyName);

    public bool? Validate()
    {
        // With no value there is nothing to convert, so the rule returns null and leaves the empty
        // value to the missing-value rule.
        if (ValidationContext.Parameter.Value.IsNullOrEmpty()) return null;
        return _converterJudge.CanConvertValue(ValidationContext.Parameter.Value, ValidationContext.Parameter.DataType);
    }
}
