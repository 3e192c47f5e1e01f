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
            // The background runner of the repeated-task startable runs its jobs through the container's foreground runner.
            Assert.IsType<Pelvazo.DependencyInjection.BIForegroundRunner>(container.Resolve<Pelvazo.Threading.IForegroundRunner>());
            // The startables' web farm repository and Application_Start read the persistence manager over the portal database.
            Assert.IsType<GarmeFen.Core.Persistence.Sql.SqlPersistenceManager>(container.Resolve<GarmeFen.Core.Persistence.IPersistenceManager>());
            // The insecure resource service reads resources through it; the modeller's startables read organisations' settings.
            Assert.IsType<GarmeFen.Core.Persistence.Sql.SqlPersistenceManager>(container.Resolve<GarmeFen.Core.Persistence.IResourceProvider>());
            Assert.IsType<GarmeFen.Core.Persistence.Sql.OrganizationSettingFactory>(container.Resolve<GarmeFen.Core.Persistence.Sql.IOrganizationSettingFactory>());
            // Application_Start hands StaticOrganization the request's organisation source (resolving it stops at the licence report repository below AppStartupStatus).
            Assert.True(container.IsRegistered(typeof(GarmeFen.Core.Security.IOrganizationSource)));
            Assert.True(container.IsRegistered(typeof(GarmeFen.Core.IBrandingParameters)));
            Assert.True(container.IsRegistered(typeof(GarmeFen.Resources.PublicationRules.IPublicationRulePublisher)));
        }

        [Fact]
        public void GlobalAsaxInheritsTheBuiltApplicationClass()
        {
            // The start lays out web/Global.asax; its Inherits must name a built HttpApplication (else GET / answers "Cannot find type").
            var asax = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "028_GarmeFenPortal", "web", "Global.asax"));
            var name = System.Text.RegularExpressions.Regex.Match(asax, "Inherits=\"([^\"]+)\"").Groups[1].Value;
            Assert.True(typeof(System.Web.HttpApplication).IsAssignableFrom(typeof(PageKeyProvider).Assembly.GetType(name)));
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
