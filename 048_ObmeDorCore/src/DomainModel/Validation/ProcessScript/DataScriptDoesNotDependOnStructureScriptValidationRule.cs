/*
 * Reports a data script that depends on a structure script. It reuses the base rule's
 * dependency-type check with Data as the expected type. It adds only the code and a message that
 * names the validated script first and the dependency second.
 */
using System;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class DataScriptDoesNotDependOnStructureScriptValidationRule
        : ScriptDependencyIsExpectedTypeValidationRule
    {
        /// <summary>
        /// Kept here as well as passed to the base, so that the message can read the dependency's
        /// name.
        /// </summary>
        private readonly IMutableProcessScript _scriptDependency;

        public DataScriptDoesNotDependOnStructureScriptValidationRule(
            IValidationContext validationContext,
            IMutableProcessScript scriptDependency
        )
            : base(validationContext, scriptDependency) =>
            _scriptDependency = scriptDependency;

        public override Enum Code => ValidationCode.DataScriptDependsOnStructureScript;

        public override IStringFormatArguments MessageArguments =>
            new StringFormatArguments(ValidationContext.ProcessScript.Name).Add(
                _scriptDependency.Name
            );

        /// <summary>
        /// Supplies the base rule with Data as the script type a dependency is expected to have.
        /// </summary>
        protected override ScriptType ExpectedScriptType => ScriptType.Data;
    }
}
