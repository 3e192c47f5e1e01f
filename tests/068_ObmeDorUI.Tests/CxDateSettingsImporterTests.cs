/*
 * Checks that importing CubeXpress date dimension settings changes the date pipeline's own
 * DateSettings object in place. The importer finds the model's date pipelines through the
 * pipelines provider and reads each loader's DateSettings. It then writes the new first and last
 * day, and turns each CubeXpress fiscal calendar into a modeller FiscalCalendarHierarchy. Last, it
 * tells the calendar changes cascader about each new calendar. The test asserts on the same
 * dateSettings instance it handed in, so the import has to change that object rather than replace
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using NodaTime;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.UI.Helper.CxMigration;
using ObmeDor.UI.Resources;
using Xunit;
using CxFiscalCalendarHierarchy = ObmeDor.MigrationAssistant.CubeXpress.FiscalCalendarHierarchy;
using CxTimePeriodFlag = ObmeDor.MigrationAssistant.CubeXpress.TimePeriodFlag;
using CxWeekPattern = ObmeDor.MigrationAssistant.CubeXpress.WeekPattern;
using CxYearNamingConvention = ObmeDor.MigrationAssistant.CubeXpress.YearNamingConvention;

namespace ObmeDor.UI.Tests
{
    public class CxDateSettingsImporterTests
    {
        // The CubeXpress import's date-settings job hands the cube's date dimension settings to this importer: every
        // date pipeline gets the cube's date range and format, and its fiscal calendar as a modeller calendar.
        [Fact]
        public void A_CubeXpress_fiscal_calendar_becomes_the_date_pipelines_fiscal_calendar()
        {
            // The starting range (2000 to 2001) and the empty hierarchy list differ from the
            // imported values, so every assertion below can only pass if the import wrote to this
            // object.
            var dateSettings = new DateSettings(new LocalDate(2000, 1, 1), new LocalDate(2001, 1, 1), new CalendarHierarchy[0]);
            // DefaultValue.Mock makes any loader member without a setup return a further mock
            // instead of null, so only DateSettings has to be set up.
            var loader = new Mock<IFromDateSettingsLoader> { DefaultValue = DefaultValue.Mock };
            loader.Setup(l => l.DateSettings).Returns(dateSettings);
            var datePipeline = Mock.Of<IPipeline<IFromDateSettingsLoader>>(p => p.Loader == loader.Object);
            var model = Mock.Of<IReadOnlyModel>();
            // The cascader is kept as a Mock so the call it receives for the new calendar can be
            // verified at the end.
            var cascader = new Mock<ICalendarChangesCascader>();
            var importer = new CxDateSettingsImporter(
                Mock.Of<IModelResource>(), model,
                Mock.Of<IDatePipelinesProvider>(p => p.GetDatePipelines(model) == new[] { datePipeline }),
                cascader.Object, Mock.Of<IDeleteCalendarsUpdater>(), Mock.Of<IResourceRepository>());
            // Start day 1 and start month 7 make a fiscal year that begins on 1 July, which
            // matches the imported range of 1 July 2015 to 30 June 2025.
            var cxCalendar = new CxFiscalCalendarHierarchy
            {
                CalendarName = "Fiscal",
                TimePeriods = CxTimePeriodFlag.Year | CxTimePeriodFlag.Month | CxTimePeriodFlag.Day,
                CalendarStartDay = 1,
                CalendarStartMonth = 7,
                FirstDayOfWeek = DayOfWeek.Monday,
                WeekPattern = CxWeekPattern.FirstFiveWeeksAreInFirstMonth,
                YearNamingConvention = CxYearNamingConvention.HighestNumberedCalendarYear,
            };

            // The DateTime bounds arrive as local dates: 2015-07-01 becomes FirstDay and
            // 2025-06-30 becomes LastDay, with no shift by time of day.
            importer.ImportDateSettings(new DateDimensionSettingsInformation(null, new DateTime(2015, 7, 1), new DateTime(2025, 6, 30), "yyyy-MM-dd", new[] { cxCalendar }));

            Assert.Equal(new LocalDate(2015, 7, 1), dateSettings.FirstDay);
            Assert.Equal(new LocalDate(2025, 6, 30), dateSettings.LastDay);
            // Assert.Single over OfType means the import adds exactly one fiscal hierarchy,
            // whatever other hierarchy types the list may hold.
            var fiscal = Assert.Single(dateSettings.CalendarHierarchies.OfType<FiscalCalendarHierarchy>());
            Assert.Equal("Fiscal", fiscal.CalendarName);
            // The CubeXpress Day flag maps to TimePeriods.Date, while Year and Month keep their
            // names.
            Assert.Equal(TimePeriods.Year | TimePeriods.Month | TimePeriods.Date, fiscal.TimePeriods);
            Assert.Equal((1, 7), (fiscal.CalendarStartDay, fiscal.CalendarStartMonth));
            Assert.Equal(DayOfWeek.Monday, fiscal.FirstDayOfWeek);
            // FirstFiveWeeksAreInFirstMonth maps to W544, that is five weeks, then four, then four
            // in each quarter.
            Assert.Equal(WeekPattern.W544, fiscal.WeekPattern);
            // HighestNumberedCalendarYear maps to EndYear, so a year running July 2015 to June
            // 2016 is named 2016.
            Assert.Equal(YearNamingConvention.EndYear, fiscal.YearNamingConvention);
            // The cascader is called once, for this pipeline and the id of the newly made
            // calendar; the column list can be anything.
            cascader.Verify(c => c.Update(datePipeline, fiscal.Id, It.IsAny<IReadOnlyList<ColumnId>>()), Times.Once);
        }
    }
}
