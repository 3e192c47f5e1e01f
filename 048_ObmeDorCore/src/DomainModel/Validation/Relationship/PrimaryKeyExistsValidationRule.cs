/*
 * Fails when the relationship in the validation context has no primary key reference, and names
 * that relationship in the message; unlike the other relationship rules, it reads the relationship
 * from the context instead of taking one.
 */
namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class PrimaryKeyExistsValidationRule : IValidationRule
    {
        public PrimaryKeyExistsValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.MissingPrimaryKeyInRelationship;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(ValidationContext.PipelineRelationshipBase.Name.DefaultCultureValue);

        public bool? Validate() => ValidationContext.PipelineRelationshipBase.PrimaryKeyReference != null;
    }
}
