/*
 * Checks that a reference relationship with an intermediate dimension also has a referenced
 * dimension of type ICubeRelationship. Without an intermediate dimension it returns null;
 * otherwise it returns true only when the referenced dimension is present and has that type.
 */
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class DimensionRelationshipExistsValidationRule : IValidationRule
    {
        private readonly IReferenceRelationship _relationship;

        public DimensionRelationshipExistsValidationRule(IValidationContext validationContext,
            IReferenceRelationship referenceRelationship)
        {
            _relationship = referenceRelationship;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public System.Enum Code => ValidationCode.DimensionRelationshipDoesNotExist;

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Uses the last known referenced dimension name, so the message can still name a dimension
        /// that no longer resolves; the second argument is the intermediate's primary key name.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_relationship.LastKnownReferencedDimensionName.Or(string.Empty),
                _relationship.IntermediateDimension
                    .Select(d => d.PrimaryKeyReference?.Name)
                    .Or(string.Empty));

        public bool? Validate()
        {
            if (_relationship.IntermediateDimension.OrNull() == null)
            {
                return null;
            }

            // OfType makes a referenced dimension of another type count the same as a missing one.
            return _relationship.ReferencedDimension
                .OfType<ICubeRelationship>()
                .OrNull() != null;
        }
    }
}
