/*
 * Checks that a many-to-many relationship's optional relation-to-bridge pipeline reference is
 * present and valid. An empty reference gives false rather than null, and the message uses the
 * relationship name from the validation context.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ManyToManyRelationshipRelationToBridgePipelineExistsValidationRule : IValidationRule
    {
        private readonly Maybe<IPipelineReference> _relationToBridge;

        public ManyToManyRelationshipRelationToBridgePipelineExistsValidationRule(IValidationContext validationContext,
            Maybe<IPipelineReference> relationToBridge)
        {
            _relationToBridge = relationToBridge;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RelationToBridgePipelineDoesNotExist;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(ValidationContext.ManyToManyRelationship.Name.DefaultCultureValue);

        public bool? Validate()
        {
            // An empty Maybe falls through to false, and a present reference yields its IsValid.
            return _relationToBridge.Select(p => p.IsValid).Or(false);
        }
    }
}
