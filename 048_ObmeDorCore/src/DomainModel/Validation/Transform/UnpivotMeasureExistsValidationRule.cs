/*
 * Reports an error when an unpivot column setting points at a measure column that is missing from
 * the unpivot's measure column settings, matching by id. Unlike the measure-side rules, this rule
 * takes the name for its message from the context's column.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class UnpivotMeasureExistsValidationRule : IValidationRule
    {
        private readonly UnpivotColumnSettings _settings;
        private readonly UnpivotSettings _unpivotSettings;

        public UnpivotMeasureExistsValidationRule(IValidationContext validationContext, UnpivotColumnSettings settings, UnpivotSettings unpivotSettings)
        {
            _settings = settings;
            _unpivotSettings = unpivotSettings;
            ValidationContext = validationContext;
        }

        public Enum? Code => ValidationCode.UnpivotMeasureExists;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Column.Name.Display);
        /// <summary>
        /// With no measure column settings, this check is false for every unpivot column.
        /// </summary>
        public bool? Validate() => _unpivotSettings.MeasureColumnSettings.Any(s => s.OutputColumnId == _settings.MeasureColumn.ColumnId);
    }
}
