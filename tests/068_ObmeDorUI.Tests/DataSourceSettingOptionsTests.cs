/*
 * Tests three parts of data source setting options. The first is how the caching option provider
 * behaves after a failed load. The second is the order in which a setting's dependencies come
 * back. The third is the option rules GenericOptionedDataSourceSettingRuleSet yields for a
 * connection setting after a successful connection test. Settings are built with the Setting
 * helper, which passes their dependency keys to the dynamic options factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Moq;
using GarmeFen.Core.Security;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataSource.OAuth;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.DataSourceMetadata.Validation;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class DataSourceSettingOptionsTests
    {
        [Fact]
        public void Dynamic_options_that_failed_to_load_once_are_loaded_again_on_the_next_request()
        {
            var options = new DynamicOptions<string>("Warehouse", new string[0], true, new string[0], false);
            var inner = new Mock<IUnsafeLabeledOptionProvider>();
            // The first call throws a timeout and the second returns one option.
            inner.SetupSequence(p => p.GetOptions(It.IsAny<ISettingOptions<string>>(), It.IsAny<IConfiguredDataSource>()))
                .Throws(new TimeoutException())
                .Returns(new[] { new LabeledOption("Main", "MAIN") });
            var provider = new CachingLabeledOptionProvider(inner.Object);
            var dataSource = Mock.Of<IConfiguredDataSource>(d => d.Id == new DomainObjectId(Guid.NewGuid()));

            // ToList enumerates the result, so the failure surfaces here even if the options are
            // produced lazily.
            Assert.Throws<TimeoutException>(() => provider.GetOptions(options, dataSource).ToList());

            // The second request reaches the inner provider again instead of reusing the failure,
            // and gets the Main option.
            Assert.Equal(new[] { new LabeledOption("Main", "MAIN") }, provider.GetOptions(options, dataSource));
        }

        [Fact]
        public void A_setting_needed_by_a_sibling_dependency_comes_before_that_sibling()
        {
            var company = Setting("Company");
            var warehouse = Setting("Warehouse", "Company");
            // Location needs Company directly and also through Warehouse, which itself needs
            // Company.
            var location = Setting("Location", "Company", "Warehouse");
            var definitions = Mock.Of<IDataSourceSettingsMetadataDefinitions>(d =>
                d.AllSettingsMetadata == new IDataSourceSettingMetadata[] { company, warehouse, location });

            var dependencies = new DependentSettingsRetriever().GetAllDependentSettingsPostOrder("Location", definitions);

            // Post-order puts Company before Warehouse and lists Company once even though it is
            // reached twice; Location itself is left out.
            Assert.Equal(new[] { "Company", "Warehouse" }, dependencies.Select(s => s.Key));
        }

        [Fact]
        public void An_options_rule_of_a_connection_setting_is_checked_after_a_successful_connection_test()
        {
            var setting = Mock.Of<IOptionedStringDataSourceSettingMetadata>(s => s.Key == "Company");
            // The last connection test has one successful result.
            var dataSource = Mock.Of<IConfiguredDataSource>(d => d.LastKnownConnectionStatus ==
                new CompositeTestConnectionResult(new[] { new TestConnectionResult(ActionResultType.Success, "Connection", "Connected") }));
            var optionsRule = Mock.Of<IValidationRule>(r => r.Validate() == true);
            var ruleSet = Mock.Of<IOptionedDataSourceSettingRuleSet<IOptionedStringDataSourceSettingMetadata>>(r =>
                r.Rules(dataSource, setting, It.IsAny<ISafeLazyLabeledOptionProvider>(), It.IsAny<ValidationContext>(), It.IsAny<CancellationToken>()) == new[] { optionsRule });
            // The dependencies judge reports Company's dependencies as valid, and the connection
            // judge says the setting uses the connection.
            var ruleSets = new GenericOptionedDataSourceSettingRuleSet(Mock.Of<IUnsafeLabeledOptionProvider>(),
                Mock.Of<IDataSourceSettingDependenciesValidJudge>(j => j.AreDependenciesValid("Company", dataSource, It.IsAny<CancellationToken>())),
                Logger.None, Mock.Of<IDataGatewayRepository>(),
                Mock.Of<ISettingUsesConnectionJudge>(j => j.SettingUsesConnection<string>(setting)),
                Mock.Of<ISettingDependsOnOAuthJudge>(), new OrganizationId(Guid.NewGuid()));

            var rules = ruleSets.Rules<string, IOptionedStringDataSourceSettingMetadata>(dataSource, setting, ruleSet, null, CancellationToken.None);

            // Exactly one rule comes out and it validates to true, matching the single rule the
            // mocked rule set returns.
            Assert.Equal(new bool?[] { true }, rules.Select(r => r.Validate()));
        }

        /// <summary>
        /// Builds an enum setting named by key whose dynamic options list dependencyKeys as the
        /// settings it depends on.
        /// </summary>
        private static IDataSourceSettingMetadata Setting(string key, params string[] dependencyKeys) =>
            new EnumDataSourceSettingMetadata(
                new CommonDataSourceSettingDefinition(key, 0, 0, key, false, false, false, null, Maybe.None<IDisabledOnCondition>(), false, false, null),
                new DynamicOptionsFactory<string>(dependencyKeys, false, new string[0], false), "", "");
    }
}
