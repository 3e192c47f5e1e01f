/*
 * Warns when the process script being validated depends on all pipelines. The rule needs nothing
 * beyond the validation context, so its message has no arguments.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    public class StructureScriptDoesNotDependOnAllPipelinesValidationRule
        : IValidationRule
    {
        public StructureScriptDoesNotDependOnAllPipelinesValidationRule(
            IValidationContext validationContext
        )
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.StructureScriptDependsOnAllPipelines;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments();

        /// <summary>
        /// The result is negated, so a script with DependsOnAllPipelines set to true fails the
        /// rule.
        /// </summary>
        public bool? Validate() =>
            !ValidationContext.ProcessScript.DependsOnAllPipelines;
    }
}
