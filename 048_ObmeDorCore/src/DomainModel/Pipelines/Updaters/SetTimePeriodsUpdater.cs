/*
 * Sets or clears one TimePeriods flag on a calendar hierarchy and then asks the calendar cascader
 * to update the pipeline for that calendar. The factory holds the shared cascader and builds one
 * updater per pipeline and calendar pair.
 */
using System.Linq;
using System.Reactive.Subjects;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Date;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  public class SetTimePeriodsUpdater : ISetTimePeriodsUpdater
  {
    private readonly IPipeline pipeline;
    private readonly CalendarHierarchy calendarHierarchy;
    private readonly ICalendarChangesCascader calendarChangesCascader;

    public SetTimePeriodsUpdater(
      IPipeline pipeline,
      CalendarHierarchy calendarHierarchy,
      ICalendarChangesCascader calendarChangesCascader)
    {
      this.pipeline = pipeline;
      this.calendarHierarchy = calendarHierarchy;
      this.calendarChangesCascader = calendarChangesCascader;
    }

    public void UpdateFlag(TimePeriods flag, bool value)
    {
      // ToList materialises the staging column ids now, before the flag changes and the cascade
      // runs.
      var columnIds = pipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToList();
      SetFlag(flag, value);
      // The pipeline is wrapped as a Pipeline<IFromDateSettingsLoader> for the cascader, together
      // with the calendar's id and the snapshot of column ids.
      calendarChangesCascader.Update(new Pipeline<IFromDateSettingsLoader>(pipeline), calendarHierarchy.Id, columnIds);
    }

    private void SetFlag(TimePeriods flag, bool value)
    {
      if (value) {
        // A bitwise OR sets the flag and leaves the others as they are. For example, 0b0101 with
        // flag 0b0010 gives 0b0111; setting a flag that is already set changes nothing.
        calendarHierarchy.TimePeriods |= flag;
      } else {
        // ANDing with the complement clears only this flag. For example, 0b0101 with flag 0b0100
        // gives 0b0001.
        calendarHierarchy.TimePeriods &= ~flag;
      }
    }
  }

  public class SetTimePeriodsUpdaterFactory : ISetTimePeriodsUpdaterFactory
  {
    private readonly ICalendarChangesCascader calendarChangesCascader;

    public SetTimePeriodsUpdaterFactory(ICalendarChangesCascader calendarChangesCascader)
    {
      this.calendarChangesCascader = calendarChangesCascader;
    }

    public ISetTimePeriodsUpdater CreateUpdater(
      IPipeline<IFromDateSettingsLoader> pipeline, CalendarHierarchy calendar)
    {
      return new SetTimePeriodsUpdater(pipeline, calendar, calendarChangesCascader);
    }
  }
}
