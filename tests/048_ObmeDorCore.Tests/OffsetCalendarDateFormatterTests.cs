using System;
using NodaTime;
using ObmeDor.Core.Date.DateFormatters;
using Xunit;

namespace ObmeDor.Core.Tests;

public class OffsetCalendarDateFormatterTests
{
    // A year starting on 30 November: the second quarter runs from 2 March to 29 May 2023, as the
    // quarter of year says, although February is shorter than 30 days.
    [Fact]
    public void DayOfQuarterFollowsTheQuarterOfYearAfterAShortFebruary()
    {
        var formatter = new OffsetCalendarDateFormatter(11, 30, DayOfWeek.Monday);
        var date = new LocalDate(2023, 5, 29);

        Assert.Equal(2, formatter.GetQuarterOfYear(date));
        Assert.Equal(89, formatter.GetDayOfQuarter(date));
    }
}
