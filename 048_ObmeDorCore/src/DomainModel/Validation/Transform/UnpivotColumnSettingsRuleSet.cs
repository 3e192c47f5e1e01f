using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// A rule set for checking the unpivot column settings
    /// </summary>
    internal class UnpivotColumnSettingsRuleSet
    {
        /// <summary>
        /// Get the validation rules
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <param name="settings">Transformation step settings</param>
        /// <param name="columnSettings">Unpivot Column Settings</param>
        /// <returns>Validation rules</returns>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, UnpivotSettings settings, UnpivotColumnSettings columnSettings)
        {
            // The indexer's behaviour for an unknown input column id is not handled here; the
            // context column is set before any rule is built.
            validationContext = validationContext with { Column = validationContext.Step.InputSchema[columnSettings.InputColumnId] };

            // The three rules share the same context, so all their results attach to the same
            // input column.
            yield return new UnpivotPivotKeyValueSetValidationRule(validationContext, columnSettings);
            yield return new UnpivotMeasureExistsValidationRule(validationContext, columnSettings, settings);
            yield return new UnpivotDuplicateValidationRule(validationContext, columnSettings, settings);
        }
    }
}
