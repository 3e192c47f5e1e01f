/*
 * Deletes calendars from a pipeline in three passes. It first removes each calendar's hierarchy
 * from the dimension analytics, then removes the calendar hierarchy from the date settings where
 * one exists. Last, it updates the pipeline for the difference from the staging columns captured
 * at the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Date;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class DeleteCalendarsUpdater : IDeleteCalendarsUpdater
    {
        private readonly IColumnDifferenceUpdater columnDifferenceUpdater;

        private readonly IDeleteCalendarHierarchyUpdater deleteCalendarHierarchyUpdater;

        public DeleteCalendarsUpdater(IColumnDifferenceUpdater columnDifferenceUpdater, IDeleteCalendarHierarchyUpdater deleteCalendarHierarchyUpdater)
        {
            this.columnDifferenceUpdater = columnDifferenceUpdater;
            this.deleteCalendarHierarchyUpdater = deleteCalendarHierarchyUpdater;
        }

        public void DeleteCalendars(IReadOnlyList<Guid> calendarIds, IPipeline pipeline)
        {
            var dateSettingsProvider = new DateSettingsProvider(pipeline);
            // The staging column IDs are copied into an array before anything is removed, so the
            // difference update receives the columns as they were before deletion.
            var columns = pipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToArray();

            calendarIds.ForEach(calendarId => deleteCalendarHierarchyUpdater.DeleteCalendarHierarchy(pipeline.Analytics, calendarId));

            // Calendar IDs with no hierarchy in the date settings are skipped rather than passed
            // to `RemoveCalendarHierarchy`.
            foreach (var calendarId in calendarIds)
            {
                if (HasCalendarHierarchy(dateSettingsProvider, calendarId))
                {
                    dateSettingsProvider.DateSettings.RemoveCalendarHierarchy(calendarId);
                }
            }

            columnDifferenceUpdater.Update(columns, pipeline);
        }

        /// <summary>
        /// Matches on the hierarchy's `Id` equalling the calendar ID itself, with no conversion.
        /// </summary>
        private static bool HasCalendarHierarchy(IDateSettingsProvider dateSettingsProvider, Guid calendarId)
        {
            return dateSettingsProvider.DateSettings.CalendarHierarchies.Any(h => h.Id == calendarId);
        }
    }
}
