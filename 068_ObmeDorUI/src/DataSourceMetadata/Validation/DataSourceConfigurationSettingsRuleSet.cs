using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    /// <summary>
    /// A rule set for when to test the configuration settings for a data source - such as when settings are changed in the client UI.
    /// </summary>
    public class DataSourceConfigurationSettingsRuleSet : IRuleSet
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly ILatestDataSourceMetadataProvider _metadataProvider;
        private readonly IDataSourceSettingRuleSet _dataSourceSettingRuleSet;

        public DataSourceConfigurationSettingsRuleSet(
            IConfiguredDataSource dataSource,
            ILatestDataSourceMetadataProvider metadataProvider,
            IDataSourceSettingRuleSet dataSourceSettingRuleSet
        )
        {
            _dataSource = dataSource;
            _metadataProvider = metadataProvider;
            _dataSourceSettingRuleSet = dataSourceSettingRuleSet;
        }

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                // A fresh context is built on each enumeration, so every pass over Rules reruns
                // metadata lookup and rule creation.
                var validationContext = new ValidationContext { DataSource = _dataSource };
                // Only settings in groups for the configure-connection view are checked. Metadata
                // lookup cannot be cancelled here because CancellationToken.None is passed.
                var rules = GetSettingsOnSourceConfigurationPage()
                    .SelectMany(s => _dataSourceSettingRuleSet.CreateRules(s, _dataSource, validationContext, CancellationToken.None));

                foreach (var rule in rules)
                {
                    yield return rule;
                }
            }
        }

        /// <summary>
        /// Get the settings that appear on UI and **do not affect connection**.
        /// </summary>
        private IEnumerable<IDataSourceSettingMetadata> GetSettingsOnSourceConfigurationPage() =>
            _metadataProvider.GetMetadata(_dataSource.PackageId, CancellationToken.None).SettingMetadataDefinitions.BasicSettingMetadataGroups
                .Where(g => g.View == DataSourceView.SourceConfigurationPage)
                .SelectMany(g => g.Settings);
    }
}
