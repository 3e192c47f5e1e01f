/*
 * Reports an error when no unpivot column setting references this measure column. It compares each
 * setting's measure column id with the measure's output column id, and the message names the
 * measure.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class UnpivotMeasureColumnUsedValidationRule : IValidationRule
    {
        private readonly UnpivotSettings _unpivotSettings;
        private readonly UnpivotMeasureColumnSettings _settings;

        public UnpivotMeasureColumnUsedValidationRule(IValidationContext validationContext, UnpivotSettings unpivotSettings, UnpivotMeasureColumnSettings settings)
        {
            _unpivotSettings = unpivotSettings;
            _settings = settings;
            ValidationContext = validationContext;
        }

        public Enum? Code => ValidationCode.UnpivotMeasureColumnUsed;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_settings.Name.Display);
        /// <summary>
        /// An unpivot with no column settings fails this check for every measure column, because
        /// Any over an empty sequence is false.
        /// </summary>
        public bool? Validate() => _unpivotSettings.UnpivotColumnSettings.Any(s => s.MeasureColumn.ColumnId == _settings.OutputColumnId);
    }
}
