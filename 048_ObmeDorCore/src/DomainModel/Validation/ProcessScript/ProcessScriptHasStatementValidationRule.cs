/*
 * Errors when a process script's statement text is empty. Validate passes only when IsNotEmpty
 * holds for that text, and the message takes no arguments.
 */
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class ProcessScriptHasStatementValidationRule : IValidationRule
    {
        public ProcessScriptHasStatementValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ProcessScriptStatementIsEmpty;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();
        public bool? Validate() => ValidationContext.ProcessScript.Statement.Statement.IsNotEmpty();
    }
}
