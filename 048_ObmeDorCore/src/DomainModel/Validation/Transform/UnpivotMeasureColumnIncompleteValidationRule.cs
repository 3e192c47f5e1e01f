/*
 * Warns when an unpivot measure column is mapped for some pivot key values but not for all of
 * them. The unpivot column settings are grouped by pivot key value. Each group must contain at
 * least one setting whose measure column is this measure's output column.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class UnpivotMeasureColumnIncompleteValidationRule : IValidationRule
    {
        private readonly UnpivotSettings _unpivotSettings;
        private readonly UnpivotMeasureColumnSettings _settings;

        public UnpivotMeasureColumnIncompleteValidationRule(IValidationContext validationContext, UnpivotSettings unpivotSettings, UnpivotMeasureColumnSettings settings)
        {
            _unpivotSettings = unpivotSettings;
            _settings = settings;
            ValidationContext = validationContext;
        }

        public Enum? Code => ValidationCode.UnpivotMeasureColumnIncomplete;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_settings.Name.Display);

        public bool? Validate()
        {
            // Returns null rather than false when no unpivot column maps to this measure at all.
            // UnpivotMeasureColumnUsedValidationRule already reports that case.
            if (_unpivotSettings.UnpivotColumnSettings.None(IsMappedToThisMeasure))
                return null;

            // Example: the settings X→M, X→N and Y→N form groups X and Y. For measure M, group Y
            // has no match, so the result is false. For N, both groups match, so it is true.
            return _unpivotSettings.UnpivotColumnSettings
                .GroupBy(s => s.PivotKeyValue.Value)
                .All(settingsPerPivotKeyValue => settingsPerPivotKeyValue.Any(IsMappedToThisMeasure));
        }

        private bool IsMappedToThisMeasure(UnpivotColumnSettings otherSettings) =>
            otherSettings.MeasureColumn.ColumnId == _settings.OutputColumnId;
    }
}
