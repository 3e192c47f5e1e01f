/*
 * Errors when a process script's statement refers to parameters that cannot be resolved. Validate
 * and MessageArguments pass the same statement text to the same checker. One asks whether every
 * name resolves, and the other lists the unresolved names.
 */
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class ProcessScriptParametersExistValidationRule : IValidationRule
    {
        private readonly IExpressionParametersExistChecker _expressionParametersExistChecker;

        internal ProcessScriptParametersExistValidationRule(IValidationContext validationContext, IExpressionParametersExistChecker expressionParametersExistChecker)
        {
            ValidationContext = validationContext;
            _expressionParametersExistChecker = expressionParametersExistChecker;
        }

        public System.Enum Code => ValidationCode.ProcessScriptParameterDoesNotExist;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments
        {
            // The unresolved names are joined with a comma and a space, so two missing parameters
            // p1 and p2 give "p1, p2".
            get { return new StringFormatArguments(_expressionParametersExistChecker.GetUnresolvedParameterNames(ValidationContext.ProcessScript.Statement.Statement).Join(", ")); }
        }

        public bool? Validate() => _expressionParametersExistChecker.AllParameterNamesResolved(ValidationContext.ProcessScript.Statement.Statement);
    }
}
