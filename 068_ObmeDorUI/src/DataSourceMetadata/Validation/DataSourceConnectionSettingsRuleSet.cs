using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    /// <summary>
    /// Produces rules only for settings grouped under the test-connection view. Both the data
    /// source and the context are supplied per call, not held.
    /// </summary>
    public class DataSourceConnectionSettingsRuleSet : IDataSourceConnectionSettingsRuleSet
    {
        private readonly ILatestDataSourceMetadataProvider _metadataProvider;
        private readonly IDataSourceSettingRuleSet _dataSourceSettingRuleSet;

        public DataSourceConnectionSettingsRuleSet(
            ILatestDataSourceMetadataProvider metadataProvider,
            IDataSourceSettingRuleSet dataSourceSettingRuleSet
            )
        {
            _metadataProvider = metadataProvider;
            _dataSourceSettingRuleSet = dataSourceSettingRuleSet;
        }

        public IEnumerable<IValidationRule> Rules(IConfiguredDataSource dataSource, ValidationContext validationContext, CancellationToken cancellationToken)
        {
            // Lazy sequence. The metadata is fetched when the result is enumerated, not when Rules
            // is called.
            var rules = GetSettingsThatAffectConnection(dataSource, cancellationToken)
                .SelectMany(s => _dataSourceSettingRuleSet.CreateRules(s, dataSource, validationContext, cancellationToken));

            return rules;
        }

        /// <summary>
        /// Get the settings that are **sensitive to connection** - in the sense that they will only affect connectivity.
        /// This, we test separately to the metadata set entirety because the value for each sensitive setting is sourced from the user and can be invalid
        /// (by definition, because we are testing the user's inputs!), whereas the ruleset for the metadata set entirety is expected to always be internally
        /// consistent within the rules we define
        /// e.g., in no world should the API call in the minimum range rule fail. However, in the sensitive settings rule, it may fail everytime because the
        /// source they are defined with is different to that that was defined when defining the rules.
        /// </summary>
        private IEnumerable<IDataSourceSettingMetadata> GetSettingsThatAffectConnection(IConfiguredDataSource dataSource, CancellationToken cancellationToken) =>
            _metadataProvider.GetMetadata(dataSource.PackageId, cancellationToken).SettingMetadataDefinitions.BasicSettingMetadataGroups
                .Where(g => g.View == DataSourceView.SourceConnectionPage)
                .SelectMany(g => g.Settings);
    }
}
