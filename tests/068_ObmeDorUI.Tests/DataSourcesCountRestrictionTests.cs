using Autofac;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using Moq;
using Pelvazo.Licensing.LicenseRestrictions;
using Xunit;

namespace ObmeDor.UI.Tests;

public class DataSourcesCountRestrictionTests
{
    // The portal's restriction renderer (027) sends a licence's data-source count restriction to the modeller's renderer,
    // which fails it when the portal's active data sources are over the limit and says why.
    [Fact]
    public void A_licence_limiting_data_sources_fails_when_more_are_in_use_and_gives_the_reason()
    {
        var container = ModellerModuleContainerTests.PluginContainer(typeof(SwitchingRestrictionRenderer).Assembly).Build();
        var restriction = new DataSourcesCountRestriction { Limit = 2 };
        var accessPoint = Mock.Of<IAccessPoint>(a => a.DataSourceQuotaExceeded(2) == true && a.GetDataSourceCount() == 3);

        var okay = container.Resolve<IRestrictionRenderer>().IsOkay(restriction, accessPoint);

        Assert.False(okay);
        Assert.Equal("The licence allows 2 data sources, but 3 are in use.", restriction.FailureReason);
    }
}
