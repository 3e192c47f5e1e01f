/*
 * Error-severity rule that passes only when the entity-recognition configuration has a
 * TextInputColumn reference; it does not check that the reference resolves or has a usable type.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestEntityRecognitionTextColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly EntityRecognitionConfiguration _configuration;

        public RestEntityRecognitionTextColumnIsSelectedValidationRule(IValidationContext validationContext, EntityRecognitionConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestEntityRecognitionTextColumnIsSelected;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Only the step name is passed; with no column selected there would be no column name to
        /// show.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Step.Name);

        public bool? Validate()
        {
            return _configuration.TextInputColumn != null;
        }
    }
}
