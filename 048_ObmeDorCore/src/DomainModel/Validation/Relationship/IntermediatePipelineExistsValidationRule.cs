/*
 * Checks that a reference relationship's intermediate dimension points to a valid primary key
 * pipeline. It returns null when there is no intermediate dimension and false when the primary key
 * reference is null or invalid.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class IntermediatePipelineExistsValidationRule : IValidationRule
    {
        private readonly IReferenceRelationship _relationship;

        public IntermediatePipelineExistsValidationRule(IValidationContext validationContext,
            IReferenceRelationship referenceRelationship)
        {
            _relationship = referenceRelationship;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public System.Enum Code => ValidationCode.IntermediatePipelineDoesNotExist;

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The argument is the intermediate's primary key reference name, or an empty string when
        /// there is no intermediate dimension.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_relationship.IntermediateDimension
                .Select(d => d.PrimaryKeyReference?.Name)
                .Or(string.Empty));

        public bool? Validate()
        {
            var intermediateDimension = _relationship.IntermediateDimension.OrNull();
            if (intermediateDimension == null)
            {
                return null;
            }

            // A null primary key reference yields false through the null-coalescing operator.
            return intermediateDimension.PrimaryKeyReference?.IsValid ?? false;
        }
    }
}
