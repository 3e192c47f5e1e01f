/*
 * Yields dimension-name validation rules for one cube relationship, taking the IValidationContext
 * interface rather than the concrete context.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public interface ICubeRelationshipDimensionNameRuleSet
    {
        IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, 
                                              ICubeRelationship relationship);
    }
}
