/*
 * Fails a cube relationship whose primary-key side resolves to the same pipeline that is being
 * validated, that is, a relationship pointing back at its own pipeline.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class CubeRelationshipIsSelfRelationshipValidationRule : IValidationRule
    {
        private readonly ICubeRelationship _cubeRelationship;

        internal CubeRelationshipIsSelfRelationshipValidationRule(IValidationContext validationContext, ICubeRelationship cubeRelationship)
        {
            ValidationContext = validationContext;
            _cubeRelationship = cubeRelationship;
        }

        public Enum Code => ValidationCode.CubeRelationshipIsSelfRelationship;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message names the relationship and the pipeline by their default-culture values.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_cubeRelationship.Name.DefaultCultureValue).Add(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public Boolean? Validate()
        {
            var otherPipeline = _cubeRelationship.ResolvePrimaryKey();

            // If the primary-key side does not resolve, the rule gives no verdict (null) rather
            // than a failure.
            if (otherPipeline == null)
                return null;

            return otherPipeline.Equals(ValidationContext.Pipeline) == false;
        }
    }
}
