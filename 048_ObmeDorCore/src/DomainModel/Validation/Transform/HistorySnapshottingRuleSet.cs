/*
 * Gathers the rules for history snapshotting: first a rule that the history step is the last step,
 * then whatever the analytics rule set supplies for the same context.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System.Collections.Generic;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

    public class HistorySnapshottingRuleSet
    {
        private readonly IHistoryStepProvider historyStepProvider;
        private readonly IHistorySnapshottingAnalyticsRuleSet cubeRuleSet;

        public HistorySnapshottingRuleSet(IHistoryStepProvider historyStepProvider, IHistorySnapshottingAnalyticsRuleSet cubeRuleSet)
        {
            this.historyStepProvider = historyStepProvider;
            this.cubeRuleSet = cubeRuleSet;
        }

        /// <summary>
        /// The iterator is lazy, so cubeRuleSet.GetRules runs only after the caller moves past the
        /// first rule; the last-step rule is always first in the sequence.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline, IHydratedHistorySnapshottingSettings snapshottingSettings)
        {
            yield return new HistoryStepIsLastStepValidationRule(validationContext, pipeline, this.historyStepProvider);

            foreach (var cubeRule in cubeRuleSet.GetRules(validationContext))
            {
                yield return cubeRule;
            }
        }
    }
}
