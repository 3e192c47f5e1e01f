/*
 * Error-severity rule for an entity-recognition step that passes when LanguageServiceUrl is not
 * empty as judged by the Pelvazo.Text IsNotEmpty extension; the step name is the only message
 * argument.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestEntityRecognitionLanguageServiceUrlIsNotEmptyValidationRule : IValidationRule
    {
        private readonly EntityRecognitionConfiguration _configuration;

        public RestEntityRecognitionLanguageServiceUrlIsNotEmptyValidationRule(IValidationContext validationContext, EntityRecognitionConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestEntityRecognitionLanguageServiceUrlIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Step.Name);

        public bool? Validate()
        {
            // What counts as empty is decided by IsNotEmpty, not here; the rule only passes its
            // answer on as the validation result.
            return _configuration.LanguageServiceUrl.IsNotEmpty();
        }
    }
}
