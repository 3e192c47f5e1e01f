/*
 * Fails a distinct-count measure column when the cube cannot hold several distinct-count measures
 * and the supplied column list has two or more of them. The context column and the list are tested
 * with the same predicate. The message names the pipeline in its default culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class MeasureGroupDoesNotHaveMultipleDistinctCountMeasuresValidationRule : IValidationRule
    {
        private readonly IReadOnlyList<IColumnWithAnalytics> _allColumnWithAnalytics;
        private readonly ICubeCapabilities _cubeCapabilities;

        public MeasureGroupDoesNotHaveMultipleDistinctCountMeasuresValidationRule(
            IValidationContext validationContext,
            IReadOnlyList<IColumnWithAnalytics> allColumnWithAnalytics,
            ICubeCapabilities cubeCapabilities)
        {
            _allColumnWithAnalytics = allColumnWithAnalytics;
            _cubeCapabilities = cubeCapabilities;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.MultipleDistinctCountMeasures;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.MeasureGroupEnabled) return null;
            // If the cube supports multiple distinct-count measures, there is nothing to check.
            if (_cubeCapabilities.SupportsMultipleDistinctCountMeasures) return null;
            // Only distinct-count columns report, so the error lands on those measures and not on
            // unrelated columns.
            if (!ColumnIsADistinctCountMeasure(ValidationContext.ColumnWithAnalytics)) return null;

            // Passes when fewer than two columns in the list are enabled distinct-count measures.
            // For example, two such columns give false.
            return _allColumnWithAnalytics.Where(ColumnIsADistinctCountMeasure).CountLessThan(2);
        }

        private static bool ColumnIsADistinctCountMeasure(IColumnWithAnalytics columnWithAnalytics)
        {
            return columnWithAnalytics.MeasureAnalytics.Enabled &&
                   columnWithAnalytics.MeasureAnalytics.AggregationType == MeasureAggregationType.DistinctCount;
        }
    }
}
