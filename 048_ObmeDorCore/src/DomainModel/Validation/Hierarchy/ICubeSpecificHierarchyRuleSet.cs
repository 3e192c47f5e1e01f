/*
 * Contract for sets that build hierarchy validation rules from a context and attribute and
 * hierarchy name providers.
 */
namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    using System.Collections.Generic;
    using Pipeline;

    public interface ICubeSpecificHierarchyRuleSet
    {
        IEnumerable<IValidationRule> GetRules(
            IValidationContext validationContext,
            IPipelineAttributeNamesProvider attributeNamesProvider,
            IPipelineHierarchyNamesProvider hierarchyNamesProvider);
    }
}
