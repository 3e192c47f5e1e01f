/*
 * Warns when the process script refers to another script that is disabled. The result comes
 * straight from the referenced script's IsEnabled flag. The message names that script, and because
 * Severity is Warning, a failure is reported only as a warning.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class ProcessScriptScriptReferenceIsEnabledValidationRule
        : IValidationRule
    {
        private readonly IMutableProcessScript _scriptDependency;

        public ProcessScriptScriptReferenceIsEnabledValidationRule(
            IValidationContext validationContext,
            IMutableProcessScript scriptDependency
        )
        {
            _scriptDependency = scriptDependency;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.ScriptReferenceIsDisabled;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_scriptDependency.Name);

        /// <summary>
        /// IsEnabled becomes the nullable result, so a disabled dependency returns false and
        /// triggers the ScriptReferenceIsDisabled warning.
        /// </summary>
        public bool? Validate() => _scriptDependency.IsEnabled;
    }
}
