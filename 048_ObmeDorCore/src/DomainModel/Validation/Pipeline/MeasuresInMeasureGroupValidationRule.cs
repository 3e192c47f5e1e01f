/*
 * Validation rule that fails a measure group with no measures. It passes when the count measure is
 * enabled, or when any column built by ColumnWithAnalyticsBuilder from the pipeline and schema has
 * measure analytics enabled.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System;
    using System.Linq;
    using Analytics;
    using DomainModel.Pipelines;
    using DomainModel.Pipelines.Results;

    internal class MeasuresInMeasureGroupValidationRule : IValidationRule
    {
        private readonly ColumnWithAnalyticsBuilder _analyticsBuilder;
        
        private readonly IPipelineTableSchema _schema;
        
        public Enum Code => ValidationCode.MeasureGroupHasNoMeasures;

        public IValidationContext ValidationContext { get; }
        
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Pipeline.Name.Display.DefaultCultureValue);
        
        public bool? Validate()
        {
            var analytics = this.ValidationContext.Pipeline.Analytics;
            
            // Null is returned, not a pass or a fail, when the pipeline has no measure group.
            if (!analytics.MeasureGroupEnabled)
                return null;

            // The columns are built before CountMeasureEnabled is checked, so the builder runs for
            // every measure-group pipeline, even when the count measure alone would pass.
            var columnsWithAnalytics = this._analyticsBuilder.Build(this.ValidationContext.Pipeline, this._schema);
            
            return analytics.CountMeasureEnabled || columnsWithAnalytics.Any(a => a.MeasureAnalytics.Enabled);
        }

        public MeasuresInMeasureGroupValidationRule(
            IValidationContext validationContext,
            ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder,
            IPipelineTableSchema schema)
        {
            this._analyticsBuilder = columnWithAnalyticsBuilder;
            this._schema = schema;
            this.ValidationContext = validationContext;
        }
    }
}
