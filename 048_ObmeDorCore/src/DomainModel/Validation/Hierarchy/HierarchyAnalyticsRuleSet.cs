/*
 * Gathers the validation rules for one hierarchy as a lazy sequence. It first copies the context
 * with the hierarchy set. It then yields two rules that judge the hierarchy as a whole. Finally it
 * appends every rule that HierarchyLevelRuleSet produces for each of the hierarchy's levels. No
 * rule is built until the caller enumerates the result.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    /// <summary>
    /// Registered through Autofac attribute extensions as a single shared instance; its only state
    /// is the injected level rule set.
    /// </summary>
    [SingleInstance]
    public class HierarchyAnalyticsRuleSet
    {
        private HierarchyLevelRuleSet _hierarchyLevelRuleSet;

        public HierarchyAnalyticsRuleSet(HierarchyLevelRuleSet hierarchyLevelRuleSet)
        {
            _hierarchyLevelRuleSet = hierarchyLevelRuleSet;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHierarchyAnalytics hierarchyAnalytics, IPipeline pipeline, IPipelineTableSchema pipelineTableSchema, IPipelineAttributeNamesProvider attributeNamesProvider, IPipelineHierarchyNamesProvider hierarchyNamesProvider, ICubeIdentifiersGenerator cubeIdentifiersGenerator)
        {
            // The with expression makes a copy, so the caller's context is left unchanged and each
            // yielded rule sees this hierarchy.
            validationContext = validationContext with { HierarchyAnalytics = hierarchyAnalytics };

            yield return new HierarchyNotEnoughLevelsValidationRule(validationContext);
            yield return new HierarchyNameUniqueValidationRule(validationContext, attributeNamesProvider, cubeIdentifiersGenerator, hierarchyNamesProvider);

            // Level rules come after the two hierarchy-wide rules, in level order.
            foreach (var levelRule in GetLevelRules(validationContext, hierarchyAnalytics, pipeline, pipelineTableSchema))
            {
                yield return levelRule;
            }
        }

        private IEnumerable<IValidationRule> GetLevelRules(ValidationContext validationContext, IHierarchyAnalytics hierarchyAnalytics, IPipeline pipeline, IPipelineTableSchema pipelineTableSchema)
        {
            // With three levels, this yields three batches of six or seven rules each, depending
            // on whether the pipeline is judged a date pipeline.
            return hierarchyAnalytics.Levels.SelectMany(level => _hierarchyLevelRuleSet.GetRules(validationContext, level, pipeline, pipelineTableSchema));
        }
    }
}
