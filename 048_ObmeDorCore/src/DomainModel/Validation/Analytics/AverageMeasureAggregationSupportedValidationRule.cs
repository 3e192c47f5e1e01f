/*
 * Fails a measure column whose aggregation type is Average when the injected cube capabilities
 * list Average among the unsupported measure aggregation types; the rest of the validation flow
 * comes from the MeasureAggregationSupportedValidationRule base class.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using System;
    using System.Linq;

    using ObmeDor.Core.Analytics;

    internal class AverageMeasureAggregationSupportedValidationRule : MeasureAggregationSupportedValidationRule
    {
        private readonly ICubeCapabilities _cubeCapabilities;

        public AverageMeasureAggregationSupportedValidationRule(IValidationContext validationContext, ICubeCapabilities cubeCapabilities)
            : base(validationContext)
        {
            this._cubeCapabilities = cubeCapabilities;
        }

        public override Enum Code => ValidationCode.MeasureAggregationAverageNotSupported;

        public override IStringFormatArguments MessageArguments => new StringFormatArguments(MeasureAggregationType.Average);

        protected override bool IsSelectedMeasureValid(IColumnWithAnalytics column)
        {
            // Example: a Sum measure always passes, and an Average measure passes only if Average
            // is absent from UnsupportedMeasureAggregationTypes.
            return column.MeasureAnalytics.AggregationType != MeasureAggregationType.Average || this.AverageAggregationSupported;
        }

        private bool AverageAggregationSupported => !this._cubeCapabilities.UnsupportedMeasureAggregationTypes.Contains(MeasureAggregationType.Average);
    }
}
