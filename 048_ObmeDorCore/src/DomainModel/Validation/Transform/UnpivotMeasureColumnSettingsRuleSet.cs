/*
 * Yields the two rules for one unpivot measure column: first the used check, then the completeness
 * check. Both share a copy of the context narrowed to the measure's output column id.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class UnpivotMeasureColumnSettingsRuleSet
    {
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, UnpivotSettings settings, UnpivotMeasureColumnSettings measureColumnSettings)
        {
            // The with expression yields a copy, so the caller's context, which is also passed for
            // other columns, keeps its own column id.
            validationContext = validationContext with
            {
                ColumnSettingsOutputColumnId = measureColumnSettings.OutputColumnId
            };
            yield return new UnpivotMeasureColumnUsedValidationRule(validationContext, settings, measureColumnSettings);
            yield return new UnpivotMeasureColumnIncompleteValidationRule(validationContext, settings, measureColumnSettings);
        }
    }
}
