/*
 * Error-severity rule that fails an entity-recognition step whose SubscriptionKey is empty as
 * judged by the Pelvazo.Text IsNotEmpty extension, with the step name as message argument.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestEntityRecognitionSubscriptionKeyIsNotEmptyValidationRule : IValidationRule
    {
        private readonly EntityRecognitionConfiguration _configuration;

        public RestEntityRecognitionSubscriptionKeyIsNotEmptyValidationRule(IValidationContext validationContext, EntityRecognitionConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestEntityRecognitionSubscriptionKeyIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// A new argument list is built on every read of this property, so it carries the step's
        /// name at the time of reading.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Step.Name);

        public bool? Validate()
        {
            return _configuration.SubscriptionKey.IsNotEmpty();
        }
    }
}
