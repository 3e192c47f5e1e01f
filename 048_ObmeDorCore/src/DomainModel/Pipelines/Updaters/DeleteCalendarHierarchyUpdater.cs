/*
 * Removes a calendar's hierarchy from a pipeline's dimension analytics. A hierarchy matches when
 * its ID, compared as a `TypedString`, equals the hierarchy ID the converter generates from the
 * calendar ID.
 */
using System;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IDeleteCalendarHierarchyUpdater) })]
    public class DeleteCalendarHierarchyUpdater : IDeleteCalendarHierarchyUpdater
    {
        private readonly ICalendarToHierarchyIdConverter converter;

        public DeleteCalendarHierarchyUpdater(ICalendarToHierarchyIdConverter converter)
        {
            this.converter = converter;
        }

        public void DeleteCalendarHierarchy(IPipelineAnalytics analytics, Guid calendarId)
        {
            // Only the first matching hierarchy is removed. If there is no match the analytics are
            // left unchanged.
            var calendarHierarchy = analytics.DimensionAnalytics.Hierarchies.FirstOrDefault(h => MatchesCalendar(h, calendarId));
            if (calendarHierarchy is not null)
            {
                analytics.DimensionAnalytics.Hierarchies.Remove(calendarHierarchy);
            }
        }

        private bool MatchesCalendar(IHierarchyAnalytics h, Guid calendarId)
        {
            // The converter is called once for each hierarchy tested.
            return (TypedString)h.Id == (TypedString)converter.Generate(calendarId);
        }
    }
}
