/*
 * Converts calendar hierarchies, which come in regular and fiscal kinds, to and from one flat
 * serialization record. Writing spreads the TimePeriods flags over six booleans and tags the
 * record with a CalendarType chosen from the runtime type of the domain object. Reading switches
 * on that tag to pick a constructor and rebuilds the flags with ExtractTimePeriods. The
 * fiscal-only fields are written only for fiscal calendars and read only in the fiscal branch.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Date;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(ICalendarHierarchyConverter) })]
    public class CalendarHierarchyConverter : ReferenceTypeConverter<CalendarHierarchy, SCalendarHierarchy>, ICalendarHierarchyConverter
    {
        protected override SCalendarHierarchy ToSerializationModelWhenNotNull(CalendarHierarchy domainModel)
        {
            var calendarHierarchy = new SCalendarHierarchy
            {
                Id = domainModel.Id,
                CalendarName = domainModel.CalendarName,
                FirstDayOfWeek = domainModel.FirstDayOfWeek,
                IncludeYear = domainModel.TimePeriods.HasFlag(TimePeriods.Year),
                IncludeSemester = domainModel.TimePeriods.HasFlag(TimePeriods.Semester),
                IncludeQuarter = domainModel.TimePeriods.HasFlag(TimePeriods.Quarter),
                IncludeMonth = domainModel.TimePeriods.HasFlag(TimePeriods.Month),
                IncludeWeek = domainModel.TimePeriods.HasFlag(TimePeriods.Week),
                IncludeDate = domainModel.TimePeriods.HasFlag(TimePeriods.Date)
            };

            // The type test decides CalendarType. A regular calendar leaves the fiscal fields at
            // their defaults, and any other subclass throws ArgumentException instead of producing
            // an untagged record.
            if (domainModel is FiscalCalendarHierarchy fiscalCalendarHierarchy)
            {
                calendarHierarchy.CalendarType = SCalendarType.Fiscal;
                // Both enum fields are mapped with ConvertByText. The reader makes the reverse
                // calls with the type arguments swapped, so the two directions stay paired.
                calendarHierarchy.YearNamingConvention = fiscalCalendarHierarchy.YearNamingConvention.ConvertByText<YearNamingConvention, SYearNamingConvention>();
                calendarHierarchy.CalendarStartDay = fiscalCalendarHierarchy.CalendarStartDay;
                calendarHierarchy.CalendarStartMonth = fiscalCalendarHierarchy.CalendarStartMonth;
                calendarHierarchy.WeekPattern = fiscalCalendarHierarchy.WeekPattern.ConvertByText<WeekPattern, SWeekPattern>();
            }
            else if (domainModel is RegularCalendarHierarchy)
            {
                calendarHierarchy.CalendarType = SCalendarType.Regular;
            }
            else
            {
                throw new System.ArgumentException("Unexpected hierarchy type", nameof(domainModel));
            }

            return calendarHierarchy;
        }

        protected override CalendarHierarchy ToDomainModelWhenNotNull(SCalendarHierarchy serializationModel)
        {
            // Any CalendarType other than Regular or Fiscal ends in ArgumentOutOfRangeException.
            switch (serializationModel.CalendarType)
            {
                case SCalendarType.Regular:
                    return new RegularCalendarHierarchy(
                        serializationModel.Id,
                        serializationModel.CalendarName,
                        ExtractTimePeriods(serializationModel),
                        serializationModel.FirstDayOfWeek);
                case SCalendarType.Fiscal:
                    // The fiscal constructor takes FirstDayOfWeek after the year naming
                    // convention, not fourth as the regular one does, so each call must follow its
                    // own constructor's order.
                    return new FiscalCalendarHierarchy(
                        serializationModel.Id,
                        serializationModel.CalendarName,
                        ExtractTimePeriods(serializationModel),
                        serializationModel.CalendarStartDay,
                        serializationModel.CalendarStartMonth,
                        serializationModel.YearNamingConvention.ConvertByText<SYearNamingConvention, YearNamingConvention>(),
                        serializationModel.FirstDayOfWeek,
                        serializationModel.WeekPattern.ConvertByText<SWeekPattern, WeekPattern>());
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(serializationModel));
            }
        }

        // Starts from None and ORs in one flag for each true boolean. With IncludeYear and
        // IncludeMonth set, the result is Year | Month; with all six false, it stays None.
        private static TimePeriods ExtractTimePeriods(SCalendarHierarchy serializationModel)
        {
            var result = TimePeriods.None;
            if (serializationModel.IncludeYear)
            {
                result |= TimePeriods.Year;
            }

            if (serializationModel.IncludeSemester)
            {
                result |= TimePeriods.Semester;
            }

            if (serializationModel.IncludeQuarter)
            {
                result |= TimePeriods.Quarter;
            }

            if (serializationModel.IncludeMonth)
            {
                result |= TimePeriods.Month;
            }

            if (serializationModel.IncludeWeek)
            {
                result |= TimePeriods.Week;
            }

            if (serializationModel.IncludeDate)
            {
                result |= TimePeriods.Date;
            }

            return result;
        }
    }
}
