/*
 * Renames a calendar and refreshes the pipeline data tied to it. The factory holds the injected
 * services and builds one updater per pipeline; that updater keeps the pipeline for all its calls.
 * RenameCalendar assigns the new name first. It then re-runs column name updates for every column
 * the date settings list under the calendar's id. Last, it populates the pipeline analytics with
 * the calendar's analytics overrides.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.Date;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class RenameCalendarUpdaterFactory : IRenameCalendarUpdaterFactory
    {
        private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;
        private readonly IAnalyticsOverridesPopulator _analyticsOverridesPopulator;
        private readonly IDateSettingAnalyticsProvider _analyticsProvider;

        public RenameCalendarUpdaterFactory(IChangeColumnNameUpdater changeColumnNameUpdater,
                                            IAnalyticsOverridesPopulator analyticsOverridesPopulator,
                                            IDateSettingAnalyticsProvider analyticsProvider)
        {
            _changeColumnNameUpdater = changeColumnNameUpdater;
            _analyticsOverridesPopulator = analyticsOverridesPopulator;
            _analyticsProvider = analyticsProvider;
        }

        /// <summary>
        /// Each call returns a new updater bound to the given pipeline, sharing the factory's
        /// service instances.
        /// </summary>
        public IRenameCalendarUpdater Build(IPipeline pipeline)
        {
            return new RenameCalendarUpdater(pipeline, _changeColumnNameUpdater, _analyticsOverridesPopulator, _analyticsProvider);
        }
    }

    public class RenameCalendarUpdater : IRenameCalendarUpdater
    {
        private readonly IPipeline _pipeline;
        private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;
        private readonly IAnalyticsOverridesPopulator _analyticsOverridesPopulator;
        private readonly IDateSettingAnalyticsProvider _analyticsProvider;

        public RenameCalendarUpdater(IPipeline pipeline, IChangeColumnNameUpdater changeColumnNameUpdater, IAnalyticsOverridesPopulator analyticsOverridesPopulator, IDateSettingAnalyticsProvider analyticsProvider)
        {
            _pipeline = pipeline;
            _changeColumnNameUpdater = changeColumnNameUpdater;
            _analyticsOverridesPopulator = analyticsOverridesPopulator;
            _analyticsProvider = analyticsProvider;
        }

        public void RenameCalendar(CalendarHierarchy calendar, string newName, DateSettings dateSettings)
        {
            // Assigned before the two updates below, so both run against the already renamed
            // calendar.
            calendar.CalendarName = newName;
            UpdateColumnNames(calendar, dateSettings);
            UpdateAnalytics(calendar, dateSettings);
        }

        private void UpdateColumnNames(CalendarHierarchy calendar, DateSettings dateSettings)
        {
            // Columns are found by calendar.Id, which the rename does not change, so the same
            // columns are picked before and after.
            IEnumerable<IColumn> columns = dateSettings.GetCalendarColumns(calendar.Id);

            // ToArray runs the query once, before the name updater starts working on the pipeline.
            _changeColumnNameUpdater.UpdateColumnNamesInPipeline(_pipeline, columns.Select(c => c.Id).ToArray());
        }

        private void UpdateAnalytics(CalendarHierarchy calendar, DateSettings dateSettings)
        {
            AnalyticsOverrides overrides = _analyticsProvider.GetCalendarAnalytics(calendar.Id, dateSettings);

            // The overrides are applied against the pipeline's own schema and the loader's source
            // schema, writing into the pipeline's analytics.
            _analyticsOverridesPopulator.Populate(_pipeline.Analytics, _pipeline.Schema, _pipeline.Loader.SourceSchema, overrides);
        }
    }
}
