/*
 * Error-severity rule that passes when the entity-recognition configuration lists at least one
 * entity, and gives the step name as its only message argument.
 */
using System.Linq;

using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestEntityRecognitionHasEntitiesValidationRule : IValidationRule
    {
        private readonly EntityRecognitionConfiguration _configuration;

        public RestEntityRecognitionHasEntitiesValidationRule(IValidationContext validationContext, EntityRecognitionConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestEntityRecognitionHasEntities;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Any() stops at the first element, so an empty Entities sequence yields false and a
            // one-item sequence yields true.
            return _configuration.Entities.Any();
        }
    }
}
