/*
 * Registers every attributed class in the modeller's assembly. It checks that this yields exactly
 * one feature switch provider, offering both the core schema-binding switch and the modeller's
 * company-table cache switch.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.FeatureSwitching;
using ObmeDor.Core;
using Pelvazo.DependencyInjection.Autofac;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModellerFeatureSwitchesTests
    {
        // The portal's AvailableFeatureSwitches takes every registered IFeatureSwitchProvider; the modeller's must be one.
        [Fact]
        public void The_modellers_switches_are_offered_to_the_portal_as_a_registered_provider()
        {
            var builder = new AutofacContainerBuilder();
            builder.RegisterAttributedClasses(typeof(ModellerFeatureSwitchesProvider).Assembly);

            // Assert.Single fails if the assembly registers no provider or more than one.
            var provider = Assert.Single(builder.Build().Resolve<IEnumerable<IFeatureSwitchProvider>>());

            // The provider must include core switches as well as the modeller's own, so both are
            // checked.
            Assert.Contains(ModellerCoreSwitch.SchemaBinding, provider.Switches);
            Assert.Contains(ModellerSwitch.CacheDataSourceCompanyTables, provider.Switches);
        }
    }
}
