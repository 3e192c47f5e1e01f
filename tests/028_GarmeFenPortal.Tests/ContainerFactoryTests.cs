using System;
using System.IO;
using GarmeFen.Core.FeatureSwitching;
using GarmeFen.Core.Settings.New;
using Pelvazo.FeatureSwitching;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ContainerFactoryTests
    {
        [Fact]
        public void FactoryBuildsTheContainerOverThePortalsAssembliesWithItsModules()
        {
            // The factory scans "<app path>/bin" and its subfolders: here the test project's bin, which holds the portal's assemblies.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            // Application_Start adds the request context after the factory's registrations.
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();

            var container = builder.Build();

            Assert.IsType<PageKeyProvider>(container.Resolve<IPageKeyProvider>());
        }

        [Fact]
        public void AvailableFeatureSwitchesJoinThePortalsSwitchesWithThePlugInsProviders()
        {
            var assemblies = StartTests.PortalAssemblies();
            var builder = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
            builder.RegisterAttributedClasses(System.Linq.Enumerable.ToArray(assemblies.Assemblies));
            builder.DefaultRegistrations(assemblies);
            var pluginSwitch = new FeatureSwitch("PlugInSwitch", FeatureSwitchGroup.Development, stage: FeatureSwitchStage.Permanent);
            builder.RegisterInstance(Mock.Of<IFeatureSwitchProvider>(p => p.Switches == new[] { pluginSwitch, FeatureSwitch.DebugMode })).As<IFeatureSwitchProvider>();

            var switches = builder.Build().Resolve<IAvailableFeatureSwitches>();

            Assert.True(switches.IsEnabled("PLUGINSWITCH"));
            Assert.Contains(GarmeFen.Portal.Helpers.PortalSwitch.DisableRemoteConfig.Key, switches.AvailableSwitchesMap.Keys);
            Assert.Single(switches.Switches, s => s.Key == FeatureSwitch.DebugMode.Key);
        }
    }
}
