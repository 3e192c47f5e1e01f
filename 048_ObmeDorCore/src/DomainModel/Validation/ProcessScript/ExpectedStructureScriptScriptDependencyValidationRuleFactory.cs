/*
 * Returns, on each call, a new StructureScriptDoesNotDependOnDataScriptValidationRule built from
 * the given context and dependency script. ProcessScriptDependencyRuleSet can then apply this type
 * check through the IExpectedScriptTypeValidationRuleFactory interface without naming the concrete
 * rule.
 */
#nullable enable

using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript;

internal class ExpectedStructureScriptScriptDependencyValidationRuleFactory : IExpectedScriptTypeValidationRuleFactory
{
    public ScriptDependencyIsExpectedTypeValidationRule CreateExpectedScriptTypeValidationRule(
        IValidationContext validationContext, IMutableProcessScript processScript)
    {
        return new StructureScriptDoesNotDependOnDataScriptValidationRule(validationContext, processScript);
    }
}
