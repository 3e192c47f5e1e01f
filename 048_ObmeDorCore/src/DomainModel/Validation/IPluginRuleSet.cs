/*
 * Supplies the validation rules that a plugin contributes.
 */
namespace ObmeDor.Core.DomainModel.Validation;

public interface IPluginRuleSet
{
    IEnumerable<IPluginValidationRule> Rules { get; }
}
