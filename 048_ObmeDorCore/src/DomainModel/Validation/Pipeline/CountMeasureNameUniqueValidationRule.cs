/*
 * Validation rule that flags a count measure whose name clashes with another measure name in the
 * model. It gets the name from the sanitizing cube identifier generator and counts
 * case-insensitive matches in the cached model-wide list from IAllMeasureNamesProvider.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System;
    using System.Linq;
    using DomainModel.Pipelines;

    internal class CountMeasureNameUniqueValidationRule : IValidationRule
    {
        private readonly IAllMeasureNamesProvider _allMeasureNamesProvider;
        
        private readonly ObmeDor.Core.Analytics.CubeModel.ISanitizingCubeIdentifiersGenerator _cubeIdentifiersGenerator;
        
        public Enum Code => ValidationCode.DuplicateMeasureNamesCountMeasure;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message shows the raw default-culture name, while the clash check uses the name
        /// returned by GenerateCountMeasureName.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Pipeline.Analytics.CountMeasureName.DefaultCultureValue);
        
        public bool? Validate()
        {
            var analytics = this.ValidationContext.Pipeline.Analytics;
            
            // Returns null, not a pass or a fail, when either the measure group or the count
            // measure is disabled.
            if (this.AnalyticsDisabled(analytics))
                return null;
            
            var countMeasureName = this.GetCountMeasureName(analytics);

            return !this.HasNameClash(countMeasureName);
        }

        public CountMeasureNameUniqueValidationRule(
            IValidationContext validationContext,
            IAllMeasureNamesProvider allMeasureNamesProvider,
            ObmeDor.Core.Analytics.CubeModel.ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator)
        {
            this._allMeasureNamesProvider = allMeasureNamesProvider;
            this._cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            this.ValidationContext = validationContext;
        }

        private bool AnalyticsDisabled(IPipelineAnalytics analytics)
        {
            return !analytics.MeasureGroupEnabled || !analytics.CountMeasureEnabled;
        }

        private string GetCountMeasureName(IPipelineAnalytics analytics)
        {
            return this._cubeIdentifiersGenerator.GenerateCountMeasureName(analytics);
        }

        /// <summary>
        /// The threshold is more than one match, so a single occurrence passes; for example, with
        /// the names Count, COUNT and Sales, checking Count finds two matches and Validate returns
        /// false.
        /// </summary>
        private bool HasNameClash(string measureName)
        {
            return this._allMeasureNamesProvider.MeasureNames()
                                                .Count(c => string.Equals(c, measureName, StringComparison.OrdinalIgnoreCase)) > 1;
        }
    }
}
