/*
 * Yields the four existence rules for a reference relationship lazily: the intermediate
 * relationship and its pipeline first, then the referenced dimension relationship and its
 * pipeline. Each enumeration creates new instances.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class ReferenceRelationshipRuleSet
    {
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IReferenceRelationship relationship)
        {
            yield return new IntermediateRelationshipExistsValidationRule(validationContext, relationship);
            yield return new IntermediatePipelineExistsValidationRule(validationContext, relationship);
            yield return new DimensionRelationshipExistsValidationRule(validationContext, relationship);
            yield return new DimensionPipelineExistsValidationRule(validationContext, relationship);
        }
    }
}
