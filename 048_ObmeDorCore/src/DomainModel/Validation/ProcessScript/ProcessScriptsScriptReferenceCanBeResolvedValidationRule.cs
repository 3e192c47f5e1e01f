/*
 * Reports an error when a script reference held by the process script does not resolve. The rule
 * keeps the reference object instead of a script, and the result is that reference's IsValid flag.
 * The message names the reference.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class ProcessScriptsScriptReferenceCanBeResolvedValidationRule
        : IValidationRule
    {
        private readonly IMutableProcessScriptReference _scriptDependency;

        public ProcessScriptsScriptReferenceCanBeResolvedValidationRule(
            IValidationContext validationContext,
            IMutableProcessScriptReference scriptDependency
        )
        {
            _scriptDependency = scriptDependency;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.ScriptReferenceIsInvalid;

        public IValidationContext ValidationContext { get; }

        /// <summary>
        /// An unresolved reference is an Error, while the rule for a disabled script reference only
        /// warns.
        /// </summary>
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_scriptDependency.Name);

        /// <summary>
        /// An invalid reference yields false and raises ScriptReferenceIsInvalid.
        /// </summary>
        public bool? Validate() => _scriptDependency.IsValid;
    }
}
