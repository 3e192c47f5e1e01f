/*
 * Applies a calendar change to a pipeline whose loader comes from date settings. It first updates
 * the pipeline for the difference between the previous staging columns and the current ones. It
 * then gets the analytics overrides for that calendar under the loader's date settings and applies
 * them to the pipeline analytics.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class CalendarChangesCascader : ICalendarChangesCascader
    {
        private readonly IColumnDifferenceUpdater columnDifferenceUpdater;

        private readonly IAnalyticsOverridesPopulator analyticsOverridesPopulator;

        private readonly IDateSettingAnalyticsProvider analyticsProvider;

        public CalendarChangesCascader(IColumnDifferenceUpdater columnDifferenceUpdater, IAnalyticsOverridesPopulator analyticsOverridesPopulator, IDateSettingAnalyticsProvider analyticsProvider)
        {
            this.columnDifferenceUpdater = columnDifferenceUpdater;
            this.analyticsOverridesPopulator = analyticsOverridesPopulator;
            this.analyticsProvider = analyticsProvider;
        }

        /// <summary>
        /// The column difference update runs first, so the overrides are applied against the
        /// pipeline schema as it stands after the change. They are also checked against the
        /// loader's source schema.
        /// </summary>
        public void Update(IPipeline<IFromDateSettingsLoader> pipeline, Guid calendarId, IReadOnlyList<ColumnId> previousStagingColumns)
        {
            columnDifferenceUpdater.Update(previousStagingColumns, pipeline);

            var dateSettings = pipeline.Loader.DateSettings;

            var overrides = analyticsProvider.GetCalendarAnalytics(calendarId, dateSettings);
            analyticsOverridesPopulator.Populate(pipeline.Analytics, pipeline.Schema, pipeline.Loader.SourceSchema, overrides);
        }
    }
}
