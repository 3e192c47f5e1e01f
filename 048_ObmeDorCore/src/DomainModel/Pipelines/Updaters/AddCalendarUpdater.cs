/*
 * Adds a regular or fiscal calendar hierarchy to a date-settings loader. The factory chosen by
 * calendar type builds the hierarchy for the given id, and its name is made unique among the
 * hierarchies already present. It is then added to the date settings, and the cascader receives
 * the calendar id with the loader's staging column ids.
 */
using System;
using System.Linq;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public class AddCalendarUpdater : IAddCalendarUpdater
{
    private readonly ICalendarChangesCascader calendarChangesCascader;
    private readonly IUniqueNameGenerator     uniqueNameGenerator;

    public AddCalendarUpdater(ICalendarChangesCascader calendarChangesCascader, IUniqueNameGenerator uniqueNameGenerator)
    {
        this.calendarChangesCascader = calendarChangesCascader;
        this.uniqueNameGenerator     = uniqueNameGenerator;
    }

    public void AddCalendar(IPipeline<IFromDateSettingsLoader> pipeline, CalendarType calendarType, Guid calendarId)
    {
        var calendarHierarchyFactory = CalendarHierarchyFactory(calendarType);
        // ToList snapshots the staging column ids before the hierarchy is added, so the cascader
        // gets the set as it stood beforehand.
        var loaderColumnIds          = pipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToList();

        var calendarHierarchy = calendarHierarchyFactory.Create(calendarId);
        // Compared only against existing hierarchies, since the new one isn't added until the next
        // line.
        calendarHierarchy.CalendarName = GetUniqueCalendarName(pipeline.Loader.DateSettings, calendarHierarchy);

        pipeline.Loader.DateSettings.AddCalendarHierarchy(calendarHierarchy);
        calendarChangesCascader.Update(pipeline, calendarId, loaderColumnIds);
    }

    private string GetUniqueCalendarName(DateSettings dateSettings, CalendarHierarchy newCalendar)
    {
        return uniqueNameGenerator.MakeUniqueWithSpaces
                                (
                                    newCalendar.CalendarName, dateSettings.CalendarHierarchies.Select(c => c.CalendarName)
                                );
    }

    /// <summary>
    /// Any CalendarType other than Regular or Fiscal throws ArgumentOutOfRangeException, and
    /// because this runs first in AddCalendar the pipeline is left unchanged.
    /// </summary>
    private static ICalendarHierarchyFactory CalendarHierarchyFactory(CalendarType calendarType)
    {
        return calendarType switch
        {
            CalendarType.Regular => new RegularCalendarHierarchyFactory(),
            CalendarType.Fiscal  => new FiscalCalendarHierarchyFactory(),
            _                    => throw new ArgumentOutOfRangeException(nameof(calendarType))
        };
    }
}
