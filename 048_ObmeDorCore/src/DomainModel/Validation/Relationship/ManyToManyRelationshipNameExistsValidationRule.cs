/*
 * Fails a many-to-many relationship with an empty name. The relationship is read from the
 * validation context rather than passed in, and the message has no arguments.
 */
using GarmeFen.Core.Localization;
using System;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ManyToManyRelationshipNameExistsValidationRule : IValidationRule
    {
        public ManyToManyRelationshipNameExistsValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RelationshipNameEmptyOrNull;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // Returns the name check directly, so this rule never yields null.
            return ValidationContext.ManyToManyRelationship.Name.IsNotEmpty();
        }
    }
}
