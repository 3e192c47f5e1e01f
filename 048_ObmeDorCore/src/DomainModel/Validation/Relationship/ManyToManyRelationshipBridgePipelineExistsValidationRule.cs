/*
 * Checks that a many-to-many relationship's optional bridge pipeline reference is present and
 * valid. An empty reference gives false rather than null, and the message names the relationship
 * taken from the validation context.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ManyToManyRelationshipBridgePipelineExistsValidationRule : IValidationRule
    {
        private readonly Maybe<IPipelineReference> _bridge;

        public ManyToManyRelationshipBridgePipelineExistsValidationRule(IValidationContext validationContext,
            Maybe<IPipelineReference> bridge)
        {
            _bridge = bridge;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.BridgePipelineDoesNotExist;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(ValidationContext.ManyToManyRelationship.Name.DefaultCultureValue);

        public bool? Validate()
        {
            // An empty Maybe falls through to false, and a present reference yields its IsValid.
            return _bridge.Select(p => p.IsValid).Or(false);
        }
    }
}
