/*
 * One validation rule with its code, severity, message arguments and context; Validate returns a
 * nullable verdict.
 */
namespace ObmeDor.Core.DomainModel.Validation;

public interface IValidationRule
{
    Enum Code { get; }
    IValidationContext ValidationContext { get; }
    Severity Severity { get; }
    IStringFormatArguments MessageArguments { get; }
    bool? Validate();
}
