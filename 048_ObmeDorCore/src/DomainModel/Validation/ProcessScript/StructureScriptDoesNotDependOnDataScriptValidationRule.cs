/*
 * Reports a structure script that depends on a data script. It mirrors the data-script rule: the
 * base rule does the dependency-type check, and this class sets Structure as the expected type.
 * Its message names the validated script and then the dependency.
 */
using System;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class StructureScriptDoesNotDependOnDataScriptValidationRule
        : ScriptDependencyIsExpectedTypeValidationRule
    {
        /// <summary>
        /// Held separately from the base so that MessageArguments can include the dependency's
        /// name.
        /// </summary>
        private readonly IMutableProcessScript _scriptDependency;

        public StructureScriptDoesNotDependOnDataScriptValidationRule(
            IValidationContext validationContext,
            IMutableProcessScript scriptDependency
        )
            : base(validationContext, scriptDependency) =>
            _scriptDependency = scriptDependency;

        public override Enum Code => ValidationCode.StructureScriptDependsOnDataScript;

        public override IStringFormatArguments MessageArguments =>
            new StringFormatArguments(ValidationContext.ProcessScript.Name).Add(
                _scriptDependency.Name
            );

        /// <summary>
        /// Sets Structure as the script type the base rule expects of a dependency.
        /// </summary>
        protected override ScriptType ExpectedScriptType => ScriptType.Structure;
    }
}
