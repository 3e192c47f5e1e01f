/*
 * Reports an error when a named parameter cannot be resolved through the parameter resolver. The
 * caller supplies the validation code, so one class can back several parameter checks. Each check
 * is reported under its own code, with the parameter name as the message argument.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class CalculationParameterExistsValidationRule : IValidationRule
    {
        private readonly IParameterResolver _parameterResolver;
        private readonly ParameterName _parameterName;

        public CalculationParameterExistsValidationRule(IValidationContext validationContext, IParameterResolver parameterResolver, ValidationCode code, ParameterName parameterName)
        {
            _parameterResolver = parameterResolver;
            _parameterName = parameterName;
            Code = code;
            ValidationContext = validationContext;
        }

        public System.Enum Code { get; }

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_parameterName);

        /// <summary>
        /// Passes when the resolver returns a parameter for the name and fails when it returns
        /// none. The parameter's value and type are not inspected.
        /// </summary>
        public bool? Validate()
            => _parameterResolver.Resolve(_parameterName).Any();
    }
}
