/*
 * Assembles every validation rule for an unpivot step, and all of them are produced lazily. Two
 * step-level rules come first, then the rules for each unpivot column, then the rules for each
 * measure column. The support rule receives the model connection provider. The per-column and
 * per-measure rules are delegated to their own rule sets, and the measure rule set narrows the
 * context to each measure's id.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Step;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class UnpivotRuleSet
    {
        /// <summary>
        /// Used only to build UnpivotStepSupportedValidationRule.
        /// </summary>
        private readonly IModelConnectionProvider _modelConnectionProvider;
        private readonly UnpivotMeasureColumnSettingsRuleSet _unpivotMeasureColumnSettingsRuleSet;
        private readonly UnpivotColumnSettingsRuleSet _unpivotColumnSettingsRuleSet;

        public UnpivotRuleSet(
            IModelConnectionProvider modelConnectionProvider,
            UnpivotMeasureColumnSettingsRuleSet unpivotMeasureColumnSettingsRuleSet,
            UnpivotColumnSettingsRuleSet unpivotColumnSettingsRuleSet
        )
        {
            _modelConnectionProvider = modelConnectionProvider;
            _unpivotMeasureColumnSettingsRuleSet = unpivotMeasureColumnSettingsRuleSet;
            _unpivotColumnSettingsRuleSet = unpivotColumnSettingsRuleSet;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, UnpivotSettings unpivotSettings)
        {
            // The step-level rules are built from the unchanged step context and come before any
            // column rule.
            yield return new UnpivotStepHasMeasureColumnsValidationRule(validationContext, unpivotSettings);
            yield return new UnpivotStepSupportedValidationRule(validationContext, _modelConnectionProvider);

            // Each unpivot column setting gets the unchanged step context. Any narrowing to a
            // column is left to UnpivotColumnSettingsRuleSet.
            foreach (var rule in unpivotSettings.UnpivotColumnSettings.SelectMany(s => UnpivotColumnRules(validationContext, unpivotSettings, s)))
                yield return rule;

            // Measure column rules follow all unpivot column rules, so the yielded order is fixed:
            // step, then columns, then measures.
            foreach (var rule in unpivotSettings.MeasureColumnSettings.SelectMany(s => MeasureColumnRules(validationContext, unpivotSettings, s)))
                yield return rule;
        }

        /// <summary>
        /// The settings of the whole unpivot go along with each column, because column rules
        /// compare against the other settings.
        /// </summary>
        private IEnumerable<IValidationRule> UnpivotColumnRules(ValidationContext validationContext, UnpivotSettings settings, UnpivotColumnSettings columnSettings) => _unpivotColumnSettingsRuleSet.GetRules(validationContext, settings, columnSettings);
        private IEnumerable<IValidationRule> MeasureColumnRules(ValidationContext validationContext, UnpivotSettings settings, UnpivotMeasureColumnSettings measureColumnSettings) => _unpivotMeasureColumnSettingsRuleSet.GetRules(validationContext, settings, measureColumnSettings);
    }
}
