/*
 * Errors when a process script lists itself among its script dependencies. The message names the
 * script.
 */
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    public class ProcessScriptHasNoSelfDependenciesValidationRule : IValidationRule
    {
        public ProcessScriptHasNoSelfDependenciesValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ProcessScriptHasSelfDependency;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments
        {
            get { return new StringFormatArguments(ValidationContext.ProcessScript.Name); }
        }

        public bool? Validate()
        {
            // Each dependency is resolved and compared with the script under validation using the
            // resolved value's Equals. The rule passes when none match, including when the list is
            // empty.
            return ValidationContext.ProcessScript.ScriptDependencies
                                    .None(s => s.Resolve().Equals(ValidationContext.ProcessScript));
        }
    }
}
