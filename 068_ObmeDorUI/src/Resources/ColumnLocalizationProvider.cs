/*
 * Supplies the caption and description of a pipeline column for localization, but only when the
 * pipeline's analytics cover that column. LocalizableStrings checks the pipeline-level and
 * column-level analytics flags, with IncludeColumn holding the combined test, and then hands off
 * to LocalizableStringsForColumn for the two texts. Both methods are lazy iterators, so nothing is
 * read from the pipeline until the caller enumerates.
 */
using System.Collections.Generic;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] {typeof(IColumnLocalizationProvider)})]
    internal class ColumnLocalizationProvider : IColumnLocalizationProvider
    {
        public IEnumerable<LocalizableString> LocalizableStrings(IPipeline pipeline, IColumn column)
        {
            var pipelineAnalytics = pipeline.Analytics;
            if (pipelineAnalytics != null)
            {
                // A pipeline with analytics but neither measure groups nor dimensions enabled
                // contributes no texts. A null Analytics skips this check, and the lookup below
                // then includes no column.
                if (!pipelineAnalytics.MeasureGroupEnabled && !pipelineAnalytics.DimensionEnabled)
                    yield break;
            }

            // A column yields texts only if its id has an entry in ColumnAnalytics and
            // IncludeColumn accepts that entry; a column missing from the map yields an empty
            // sequence rather than an error.
            if (pipelineAnalytics != null
                && pipeline.Analytics.ColumnAnalytics.TryGetValue(column.Id, out var columnAnalytics)
                && IncludeColumn(pipeline.Analytics, columnAnalytics))
            {
                foreach (var s in LocalizableStringsForColumn(pipeline, column))
                {
                    yield return s;
                }
            }
        }

        private static bool IncludeColumn(IPipelineAnalytics pipelineAnalytics, IColumnAnalytics columnAnalytics)
        {
            // Example: the pipeline has measure groups enabled and dimensions disabled. A column
            // with measure analytics enabled passes on the first operand. A column with only
            // attribute analytics enabled fails the second operand on DimensionEnabled and is
            // excluded.
            return
                (pipelineAnalytics.MeasureGroupEnabled && columnAnalytics.MeasureAnalytics.Enabled)
                || (pipelineAnalytics.DimensionEnabled && columnAnalytics.AttributeAnalytics.Enabled);
        }

        private static IEnumerable<LocalizableString> LocalizableStringsForColumn(IPipeline pipeline, IColumn column)
        {
            yield return pipeline.ColumnCaptions.Get(column.Id);
            yield return pipeline.ColumnDescriptions.Get(column.Id);
        }
    }
}
