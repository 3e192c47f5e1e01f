/*
 * Builds the rule list for a many-to-many relationship: name present, name unique,
 * relation-to-bridge present and bridge present. The rule checking that the bridge relates to the
 * relation-to-bridge pipeline is added only when both references have values. Unlike the
 * iterator-based rule sets, the list is built in full on each call.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class ManyToManyRelationshipRuleSet
    {
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IManyToManyRelationship relationship)
        {
            var result = new List<IValidationRule>
            {
                new ManyToManyRelationshipNameExistsValidationRule(validationContext),
                new RelationshipNameUniqueValidationRule(validationContext, relationship.Name),
                new ManyToManyRelationshipRelationToBridgePipelineExistsValidationRule(validationContext, relationship.RelationToBridge),
                new ManyToManyRelationshipBridgePipelineExistsValidationRule(validationContext, relationship.Bridge)
            };

            // WhenAll builds the rule only when both Maybe values are present; if either is empty,
            // nothing is added.
            result.AddRange(
                Maybe.WhenAll(
                    (relationship.RelationToBridge, relationship.Bridge), 
                    (relationToBridge, bridge) =>
                        new ManyToManyRelationshipBridgeRelatesToRelationToBridgeValidationRule(
                            validationContext, 
                            relationship, 
                            relationToBridge, 
                            bridge)));
            
            return result;
        }
    }
}
