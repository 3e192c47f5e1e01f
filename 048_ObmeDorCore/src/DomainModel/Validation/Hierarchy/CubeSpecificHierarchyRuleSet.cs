/*
 * Supplies the validation rules for the hierarchies of a cube. The identifier generator given at
 * construction is combined with the context and name providers passed to each call to build the
 * rules.
 */
using ObmeDor.Core.Analytics.CubeModel;
namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    using System.Collections.Generic;
    using Pipeline;

    public class CubeSpecificHierarchyRuleSet : ICubeSpecificHierarchyRuleSet
    {
        private readonly ICubeIdentifiersGenerator cubeIdentifiersGenerator;

        public CubeSpecificHierarchyRuleSet(ICubeIdentifiersGenerator cubeIdentifiersGenerator)
        {
            this.cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        }

        public IEnumerable<IValidationRule> GetRules(
            IValidationContext validationContext,
            IPipelineAttributeNamesProvider attributeNamesProvider,
            IPipelineHierarchyNamesProvider hierarchyNamesProvider)
        {
            // Yields a single rule. Because this is an iterator, a new rule object is built each
            // time the result is enumerated.
            yield return new HierarchyNameUniqueValidationRule(
                validationContext,
                attributeNamesProvider,
                cubeIdentifiersGenerator,
                hierarchyNamesProvider);
        }
    }
}
