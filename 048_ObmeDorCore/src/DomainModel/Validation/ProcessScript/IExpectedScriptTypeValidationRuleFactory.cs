/*
 * Builds a ScriptDependencyIsExpectedTypeValidationRule for a mutable process script within a
 * validation context, and returns the concrete rule type rather than IValidationRule.
 */
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    public interface IExpectedScriptTypeValidationRuleFactory
    {
        ScriptDependencyIsExpectedTypeValidationRule CreateExpectedScriptTypeValidationRule(IValidationContext validationContext, 
                                                                                            IMutableProcessScript processScript);
    }
}
