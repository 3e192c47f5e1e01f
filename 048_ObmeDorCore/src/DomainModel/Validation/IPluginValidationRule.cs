/*
 * One plugin rule: its code, severity and message arguments, plus a nullable validation outcome.
 */
namespace ObmeDor.Core.DomainModel.Validation;

public interface IPluginValidationRule
{
    Enum Code { get; }
    Severity Severity { get; }
    IEnumerable<string> MessageArguments { get; }
    bool? DoValidate();
}
