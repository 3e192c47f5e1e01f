/*
 * Flags last-non-empty measures when the cube capabilities list that aggregation as unsupported.
 * The MeasureAggregationSupportedValidationRule base class provides the applicability checks and
 * the Validate flow. This subclass supplies only the code, the message and the per-column test.
 */
using System;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class LastNonEmptyMeasureAggregationSupportedValidationRule : MeasureAggregationSupportedValidationRule
    {
        private readonly ICubeCapabilities _cubeCapabilities;

        public LastNonEmptyMeasureAggregationSupportedValidationRule(IValidationContext validationContext, ICubeCapabilities cubeCapabilities) : base(validationContext)
        {
            _cubeCapabilities = cubeCapabilities;
        }

        public override Enum Code => ValidationCode.MeasureAggregationLastNonEmptyNotSupported;

        public override IStringFormatArguments MessageArguments => new StringFormatArguments(MeasureAggregationType.LastNonEmpty);

        /// <summary>
        /// Measures with any other aggregation pass. A last-non-empty measure passes only when the
        /// capability check allows it.
        /// </summary>
        protected override bool IsSelectedMeasureValid(IColumnWithAnalytics column)
        {
            return column.MeasureAnalytics.AggregationType != MeasureAggregationType.LastNonEmpty || LastNonEmptyAggregationSupported;
        }

        /// <summary>
        /// Re-evaluated on every read against the capabilities' current list of unsupported
        /// aggregation types.
        /// </summary>
        private bool LastNonEmptyAggregationSupported => !_cubeCapabilities.UnsupportedMeasureAggregationTypes.Contains(MeasureAggregationType.LastNonEmpty);
    }
}
