/*
 * Supplies the pipeline version of the script-type dependency rule: it builds a
 * PipelineDoesNotDependOnStructureScriptValidationRule for the given context and script, and that
 * rule expects a data script.
 */
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal class ExpectedPipelineScriptDependencyValidationRuleFactory
    : IExpectedScriptTypeValidationRuleFactory
{
    public ScriptDependencyIsExpectedTypeValidationRule CreateExpectedScriptTypeValidationRule(
        IValidationContext validationContext,
        IMutableProcessScript processScript
    )
    {
        return new PipelineDoesNotDependOnStructureScriptValidationRule(
            validationContext,
            processScript
        );
    }
}
