using System;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Resources;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ModelTimeZoneParameterTests
{
    // A stored model, read through its proxy, offers its reporting time zone as the system parameter the pipelines
    // resolve by name ("TimeZone": history, lookups, calculations).
    [Fact]
    public void A_models_time_zone_is_its_time_zone_system_parameter()
    {
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var model = new ModelResource { Data = new ModelState(new ModelName(new LocalizableString("Sales"))) { TimeZoneId = new BclTimeZoneId("W. Europe Standard Time") } };

        var proxy = new ReadOnlyModelProxy(model, new TimeZoneParameterFactory(), null, null, null, null, null);

        var parameter = Assert.IsType<SystemParameter>(Assert.Single(proxy.Parameters));
        Assert.Equal("TimeZone", parameter.Name.Value);
        Assert.Equal("W. Europe Standard Time", parameter.Value);
        Assert.Equal("TimeZoneId", parameter.SettingKey);
    }
}
