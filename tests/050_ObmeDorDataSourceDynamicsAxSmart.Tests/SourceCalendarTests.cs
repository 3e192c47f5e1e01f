/*
 * Checks the calendars read path. CachingDynamicsAxCalendars asks DynamicsAxCalendarsClient, which
 * calls the data source client's Get with a call to make on the AX calendars proxy;
 * DynamicsAxCalendarConverter then turns the returned DTOs into domain calendars. Get is set up to
 * run the call it receives against the proxy, so the proxy alone decides each result. The first
 * test checks the converted calendar, and that a second read for the same data source returns the
 * same list without another proxy call. The second test checks that a failed first read is not
 * kept, so the next call reads again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Xunit;
using ApiDto = Pelvazo.DataSource.Api.Common.Dto;
using AxDto = Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ReportingType = ObmeDor.Core.Analytics.ReportingType;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Tests;

public class SourceCalendarTests
{
    [Fact]
    public async Task The_calendars_the_source_reports_come_with_their_levels_and_reporting_types()
    {
        // The host side: the data-source process's AX calendars proxy answers for the data source's settings.
        var settings = new ApiDto.DataSourceSettingCollection();
        // The proxy answers only for this exact settings object. The converter below returns it
        // for any settings, so the read must pass the converted settings through to the proxy.
        var proxy = new Mock<IDynamicsAxCalendarsProxy>();
        proxy.Setup(p => p.GetCalendars(settings, It.IsAny<CancellationToken>())).ReturnsAsync(new[]
        {
            new AxDto.DynamicsAxCalendar("Fiscal", "Fiscal calendar", new[]
            {
                new AxDto.DynamicsAxCalendarLevel("YEARNAME", null, AxDto.ReportingType.Years),
                new AxDto.DynamicsAxCalendarLevel("PERIOD", "PERIODNAME", AxDto.ReportingType.Regular),
            }),
        });
        var host = new Mock<IDataSourceClient>();
        // Get ignores the connection info and timeout and runs the given call on the proxy with
        // the token it was handed, so the proxy's answer is returned directly.
        host.Setup(c => c.Get(It.IsAny<IDataSourceProxyConnectionInfo>(),
                It.IsAny<Func<IDynamicsAxCalendarsProxy, CancellationToken, Task<IEnumerable<AxDto.DynamicsAxCalendar>>>>(),
                It.IsAny<TimeSpan>(), It.IsAny<CancellationToken>()))
            .Returns((IDataSourceProxyConnectionInfo _, Func<IDynamicsAxCalendarsProxy, CancellationToken, Task<IEnumerable<AxDto.DynamicsAxCalendar>>> call,
                TimeSpan _, CancellationToken ct) => call(proxy.Object, ct));
        // Each test uses a data source with a fresh id, so no earlier read can be reused.
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.Id == new DomainObjectId(Guid.NewGuid()));

        // Composes the cache over the client, the settings converter and the DTO converter, in the
        // same way both tests build it.
        var calendars = new CachingDynamicsAxCalendars(new DynamicsAxCalendarsClient(host.Object),
            Mock.Of<IDataSourceSettingsCollectionConverter>(c => c.ToSerializationModel(It.IsAny<IDataSourceSettingCollection>()) == settings),
            new DynamicsAxCalendarConverter());
        // Two reads in a row for one data source; the second must be served without reaching the
        // proxy.
        var first = await calendars.GetCalendars(dataSource, CancellationToken.None);
        var again = await calendars.GetCalendars(dataSource, CancellationToken.None);

        var calendar = Assert.Single(first);
        Assert.Equal(("Fiscal", "Fiscal calendar"), (calendar.Name, calendar.Description));
        // A level without a name column keeps a null NameColumnName. Each DTO reporting type maps
        // to the analytics ReportingType of the same name.
        Assert.Equal(new[] { ("YEARNAME", (string)null, ReportingType.Years), ("PERIOD", "PERIODNAME", ReportingType.Regular) },
            calendar.DefaultHierarchyLevels.Select(l => (l.SourceColumnName, l.NameColumnName, l.ReportingType)));
        // The second read returns the same list instance, not just equal content, and the proxy is
        // called exactly once.
        Assert.Same(first, again);
        proxy.Verify(p => p.GetCalendars(settings, It.IsAny<CancellationToken>()), Times.Once);
    }

    [Fact]
    public async Task A_failed_first_read_is_read_again_on_the_next_call()
    {
        var settings = new ApiDto.DataSourceSettingCollection();
        var proxy = new Mock<IDynamicsAxCalendarsProxy>();
        // The first proxy call throws TimeoutException; the second returns one calendar, "Fiscal",
        // with no levels.
        proxy.SetupSequence(p => p.GetCalendars(settings, It.IsAny<CancellationToken>()))
            .ThrowsAsync(new TimeoutException())
            .ReturnsAsync(new[] { new AxDto.DynamicsAxCalendar("Fiscal", "Fiscal calendar", new AxDto.DynamicsAxCalendarLevel[0]) });
        var host = new Mock<IDataSourceClient>();
        host.Setup(c => c.Get(It.IsAny<IDataSourceProxyConnectionInfo>(),
                It.IsAny<Func<IDynamicsAxCalendarsProxy, CancellationToken, Task<IEnumerable<AxDto.DynamicsAxCalendar>>>>(),
                It.IsAny<TimeSpan>(), It.IsAny<CancellationToken>()))
            .Returns((IDataSourceProxyConnectionInfo _, Func<IDynamicsAxCalendarsProxy, CancellationToken, Task<IEnumerable<AxDto.DynamicsAxCalendar>>> call,
                TimeSpan _, CancellationToken ct) => call(proxy.Object, ct));
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.Id == new DomainObjectId(Guid.NewGuid()));
        var calendars = new CachingDynamicsAxCalendars(new DynamicsAxCalendarsClient(host.Object),
            Mock.Of<IDataSourceSettingsCollectionConverter>(c => c.ToSerializationModel(It.IsAny<IDataSourceSettingCollection>()) == settings),
            new DynamicsAxCalendarConverter());

        // The timeout reaches the caller unchanged.
        await Assert.ThrowsAsync<TimeoutException>(() => calendars.GetCalendars(dataSource, CancellationToken.None));
        // The second read calls the proxy again and gets the calendar, so a failed read leaves
        // nothing cached for the data source.
        var calendar = Assert.Single(await calendars.GetCalendars(dataSource, CancellationToken.None));

        Assert.Equal("Fiscal", calendar.Name);
    }
}
