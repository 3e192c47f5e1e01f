/*
 * Fails when the step's unpivot column settings contain an entry with the same pivot key value and
 * measure column as this one. Validate counts the equivalent entries in the step's full list of
 * unpivot column settings. Exactly one match passes, which holds when this setting is the only
 * match in the list. Zero matches or several matches fail. MessageArguments reports the pivot key
 * value and a display name for the measure column, falling back to the stored reference name when
 * the measure column cannot be resolved.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using UnpivotSettings = ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.UnpivotSettings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Validation rule to check the unpivot measure column is not a duplicate
    /// </summary>
    internal class UnpivotDuplicateValidationRule : IValidationRule
    {
        private readonly UnpivotColumnSettings _settings;
        private readonly UnpivotSettings _unpivotSettings;

        /// <summary>
        /// Initialises a new instance of the <see cref="UnpivotDuplicateValidationRule" /> class.
        /// </summary>
        /// <param name="validationContext">Validation Context</param>
        /// <param name="settings">Transformation Settings</param>
        /// <param name="unpivotSettings">Unpivot Settings</param>
        public UnpivotDuplicateValidationRule(IValidationContext validationContext, UnpivotColumnSettings settings, UnpivotSettings unpivotSettings)
        {
            _settings = settings;
            _unpivotSettings = unpivotSettings;

            ValidationContext = validationContext;
        }

        /// <inheritdoc/>
        public Enum Code
        {
            get { return ValidationCode.UnpivotDuplicate; }
        }

        /// <inheritdoc/>
        public IValidationContext ValidationContext { get; }

        /// <inheritdoc/>
        public Severity Severity
        {
            get { return Severity.Error; }
        }

        /// <inheritdoc/>
        public IStringFormatArguments MessageArguments
        {
            get
            {
                // A null pivot key value is shown as an empty string.
                return new StringFormatArguments(_settings.PivotKeyValue.Value ?? string.Empty)
                    .Add(GetMeasureColumnName());
            }
        }

        private string GetMeasureColumnName()
        {
            // When GetMeasureColumnSettings yields null for the column id, the name falls back to
            // the reference's own name.
            return ResolveMeasureColumn(_settings.MeasureColumn)?.Name.Display.Value ??
                   _settings.MeasureColumn.Name;
        }

        private UnpivotMeasureColumnSettings ResolveMeasureColumn(UnpivotMeasureColumnReference measureColumnReference)
        {
            return _unpivotSettings.GetMeasureColumnSettings(measureColumnReference.ColumnId);
        }

        /// <inheritdoc/>
        public bool? Validate()
        {
            // For example, if two settings both have key value X and the same measure column id,
            // each finds two matches and both fail. A setting with X and a different measure
            // column finds one match and passes.
            return _unpivotSettings.UnpivotColumnSettings.Count(IsEquivalent) == 1;
        }

        private bool IsEquivalent(UnpivotColumnSettings otherSettings)
        {
            // Two settings are equivalent only when both the pivot key value and the measure
            // column id match.
            return otherSettings.PivotKeyValue.Value == _settings.PivotKeyValue.Value &&
                   otherSettings.MeasureColumn.ColumnId == _settings.MeasureColumn.ColumnId;
        }
    }
}
