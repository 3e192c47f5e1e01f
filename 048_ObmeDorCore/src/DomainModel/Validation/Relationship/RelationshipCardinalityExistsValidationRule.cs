/*
 * Requires a cube relationship to have a cardinality set, but only while the tabular cardinality
 * switch is enabled and the model supports tabular deployment.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class RelationshipCardinalityExistsValidationRule : IValidationRule
    {
        private readonly ICubeRelationship _relationship;

        public RelationshipCardinalityExistsValidationRule(IValidationContext validationContext,
            ICubeRelationship relationship)
        {
            _relationship = relationship;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RelationshipCardinalityMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_relationship.Name.DefaultCultureValue);

        public bool? Validate()
        {
            // If either condition is false, the rule returns null, so no cardinality is demanded.
            if (!ModellerCoreSwitch.TabularRelationshipCardinality.Enabled ||
                !ValidationContext.Model.SupportsTabularDeployment())
            {
                return null;
            }

            // Any value passes, including many-to-many; only an unset cardinality fails.
            return _relationship.Cardinality.HasValue;
        }
    }
}
