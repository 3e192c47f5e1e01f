/*
 * Checks that a reference relationship's intermediate dimension is present and is an
 * ICubeRelationship. Unlike the other reference-relationship rules, it never returns null: an
 * absent intermediate dimension gives false.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class IntermediateRelationshipExistsValidationRule : IValidationRule
    {
        private readonly IReferenceRelationship _relationship;

        public IntermediateRelationshipExistsValidationRule(IValidationContext validationContext,
            IReferenceRelationship referenceRelationship)
        {
            _relationship = referenceRelationship;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public System.Enum Code => ValidationCode.IntermediateRelationshipDoesNotExist;

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Uses the last known name, because the current intermediate dimension may be missing.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_relationship.LastKnownIntermediateDimensionName.Or(string.Empty));

        public bool? Validate()
        {
            // A value of any other type counts the same as a missing one.
            return _relationship.IntermediateDimension
                .OfType<ICubeRelationship>()
                .OrNull() != null;
        }
    }
}
