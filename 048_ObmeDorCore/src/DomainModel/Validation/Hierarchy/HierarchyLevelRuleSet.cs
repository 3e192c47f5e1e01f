/*
 * Builds the validation rules for one hierarchy level as a lazy sequence. It copies the context
 * with the level set. Six rules are always yielded, in a fixed order. A seventh, the calendar
 * reporting-type rule, is added only when the pipeline type judge says the pipeline is a date
 * pipeline.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    [SingleInstance]
    public class HierarchyLevelRuleSet
    {
        private IPipelineTypeJudge _pipelineTypeJudge;

        public HierarchyLevelRuleSet(IPipelineTypeJudge pipelineTypeJudge)
        {
            _pipelineTypeJudge = pipelineTypeJudge;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, HierarchyLevel level, IPipeline pipeline, IPipelineTableSchema pipelineTableSchema)
        {
            // The with copy gives every rule of this level its own context with HierarchyLevel
            // set, leaving the caller's copy untouched.
            validationContext = validationContext with { HierarchyLevel = level };

            yield return new HierarchyLevelColumnMissingValidationRule(validationContext, pipelineTableSchema);
            yield return new HierarchyLevelAttributeNotDisabledValidationRule(validationContext, pipelineTableSchema);
            yield return new HierarchyLevelAttributeDisplayTypeValidationRule(validationContext, pipelineTableSchema);
            yield return new HierarchyDuplicateLevelValidationRule(validationContext, pipelineTableSchema);
            yield return new HierarchyKeyLevelMustBeFinalLevelValidationRule(validationContext, pipelineTableSchema);
            yield return new LiteModeHierarchyKeyLevelValidationRule(validationContext, pipelineTableSchema);

            // This check runs lazily, only when enumeration gets past the sixth rule.
            if (_pipelineTypeJudge.IsDatePipeline(pipeline))
            {
                yield return new CalendarHierarchyLevelAttributeReportingTypeValidationRule(validationContext, pipelineTableSchema);
            }
        }
    }
}
