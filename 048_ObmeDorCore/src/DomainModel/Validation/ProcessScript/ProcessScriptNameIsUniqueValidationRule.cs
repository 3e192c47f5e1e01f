/*
 * Errors when a process script's name clashes with another process script in the model, with case
 * ignored. The message names the script under validation.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    /// <summary>
    /// Name should be unique
    /// </summary>
    public class ProcessScriptNameIsUniqueValidationRule : IValidationRule
    {
        public ProcessScriptNameIsUniqueValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.DuplicateProcessScriptName;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments
        {
            get { return new StringFormatArguments(ValidationContext.ProcessScript.Name); }
        }

        public bool? Validate()
        {
            // Every script in the model whose name equals this one, ignoring case, is collected,
            // and the rule expects a single match. For example, scripts named Load and load both
            // match, so the rule fails.
            return ValidationContext.Model
                                    .ProcessScripts.Where(s => s.Name.EqualsIgnoreCase(ValidationContext.ProcessScript.Name))
                                    .IsSingular();
        }
    }
}
