/*
 * Lazily yields up to three validation rules per script dependency, each one gated on the one
 * before. Every reference gets a resolvability rule. Valid references are resolved and get an
 * enabled rule. Enabled dependencies also get whatever type rule the caller's factory builds. The
 * class holds no state, so the single shared instance serves all callers.
 */
#nullable enable

using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript;

[Autofac.AttributeExtensions.SingleInstance]
public class ProcessScriptDependencyRuleSet
{
    public IEnumerable<IValidationRule> GetRules(
        IValidationContext validationContext, IReadOnlyList<IMutableProcessScriptReference> processScriptDependencies, IExpectedScriptTypeValidationRuleFactory expectedScriptTypeValidationRuleFactory)

    {
        foreach (IMutableProcessScriptReference scriptReference in processScriptDependencies)
        {
            // This rule is yielded for every reference, valid or not.
            yield return new ProcessScriptsScriptReferenceCanBeResolvedValidationRule(validationContext,
                scriptReference);
            // Resolve is called only once IsValid holds, so an unresolvable reference produces
            // just the rule above.
            if (scriptReference.IsValid)
            {
                IMutableProcessScript scriptDependency = scriptReference.Resolve();
                yield return new ProcessScriptScriptReferenceIsEnabledValidationRule(validationContext,
                    scriptDependency);
                // A disabled dependency gets no type check and is reported only through the
                // enabled rule.
                if (scriptDependency.IsEnabled)
                {
                    yield return expectedScriptTypeValidationRuleFactory.CreateExpectedScriptTypeValidationRule(
                        validationContext, scriptDependency);
                }
            }
        }
    }
}
