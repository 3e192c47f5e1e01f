/*
 * Checks that a reference relationship's referenced dimension points to a valid primary key
 * pipeline. It returns null when no referenced dimension is set and false when the dimension's
 * primary key reference is null or invalid.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class DimensionPipelineExistsValidationRule : IValidationRule
    {
        private readonly IReferenceRelationship _relationship;

        public DimensionPipelineExistsValidationRule(IValidationContext validationContext,
            IReferenceRelationship referenceRelationship)
        {
            _relationship = referenceRelationship;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public System.Enum Code => ValidationCode.DimensionPipelineDoesNotExist;

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The only argument is the primary key reference name; it falls back to an empty string
        /// when there is no referenced dimension.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_relationship.ReferencedDimension
                .Select(d => d.PrimaryKeyReference?.Name)
                .Or(string.Empty));

        public bool? Validate()
        {
            var referencedDimension = _relationship.ReferencedDimension.OrNull();
            if (referencedDimension == null)
            {
                return null;
            }

            // A null primary key reference counts as a failure, not as no verdict.
            return referencedDimension.PrimaryKeyReference?.IsValid ?? false;
        }
    }
}
