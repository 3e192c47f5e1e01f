/*
 * Builds the rules run when a configured data source's connectivity is checked. Rules joins three
 * groups in a fixed order: per-setting rules for every setting whose metadata is flagged as
 * affecting connection, then gateway rules, then OAuth rules. The setting rules are made by the
 * shared setting rule set from metadata for the source's package, fetched without a cancellation
 * token. The gateway and OAuth groups come from their own rule sets, and each group receives its
 * own validation context wrapping the same data source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Security;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    /// <summary>
    /// When configuring or configured, the connectivity will be checked.
    /// This is checking only the necessary subset of criteria in order to eliminate any button-spam from the frontend.
    /// </summary>
    public class DataSourceConnectionTestingRuleSet : IRuleSet
    {
        private readonly IConfiguredDataSource _configuredDataSource;
        private readonly ILatestDataSourceMetadataProvider _metadataProvider;
        private readonly IDataSourceSettingRuleSet _dataSourceSettingRuleSet;
        private readonly IDataGatewayRuleSet _dataGatewayRuleSet;
        private readonly IDataSourceOAuthRuleSet _dataSourceOAuthRuleSet;
        private readonly IAllowOfflineDataSources _allowOfflineDataSources;
        private readonly OrganizationId _organizationId;

        public DataSourceConnectionTestingRuleSet(
            IConfiguredDataSource configuredDataSource,
            ILatestDataSourceMetadataProvider metadataProvider,
            IDataSourceSettingRuleSet dataSourceSettingRuleSet,
            IDataGatewayRuleSet dataGatewayRuleSet,
            IDataSourceOAuthRuleSet dataSourceOAuthRuleSet,
            IAllowOfflineDataSources allowOfflineDataSources,
            OrganizationId organizationId
        )
        {
            _configuredDataSource = configuredDataSource;
            _metadataProvider = metadataProvider;
            _dataSourceSettingRuleSet = dataSourceSettingRuleSet;
            _dataGatewayRuleSet = dataGatewayRuleSet;
            _dataSourceOAuthRuleSet = dataSourceOAuthRuleSet;
            _allowOfflineDataSources = allowOfflineDataSources;
            _organizationId = organizationId;
        }

        /// <summary>
        /// A new context is built on every read, so the setting, gateway and OAuth groups each hold
        /// a separate instance, all pointing at the same data source.
        /// </summary>
        private ValidationContext ValidationContext => new ValidationContext { DataSource = _configuredDataSource };

        /// <summary>
        /// Reading Rules fetches the metadata and reads both group properties at once. The
        /// filtering and per-setting rule creation run only as the joined sequence is enumerated.
        /// </summary>
        public IEnumerable<IValidationRule> Rules => ConnectionSettingRules(ValidationContext, CancellationToken.None).Concat(DataGatewayRules).Concat(OAuthRules);

        private IEnumerable<IValidationRule> ConnectionSettingRules(ValidationContext validationContext, CancellationToken cancellationToken)
        {
            // SelectMany flattens the rules from each setting, so one setting may add zero, one or
            // several rules.
            var rules = GetSettingsThatAffectConnection()
                .SelectMany(s => _dataSourceSettingRuleSet.CreateRules(s, _configuredDataSource, validationContext, cancellationToken));

            return rules;
        }

        /// <summary>
        /// This filters the full settings list by the AffectsConnection flag, not by page view. A
        /// connection-affecting setting in any group is included.
        /// </summary>
        private IEnumerable<IDataSourceSettingMetadata> GetSettingsThatAffectConnection() =>
            _metadataProvider.GetMetadata(_configuredDataSource.PackageId, CancellationToken.None)
                .SettingMetadataDefinitions.AllSettingsMetadata
                .Where(s => s.AffectsConnection);

        /// <summary>
        /// Besides the context and the source, the gateway rules also receive the offline-sources
        /// provider and the organization id.
        /// </summary>
        private IEnumerable<IValidationRule> DataGatewayRules =>
            _dataGatewayRuleSet.GetRules(
                ValidationContext,
                _configuredDataSource,
                _allowOfflineDataSources,
                _organizationId
            );

        private IEnumerable<IValidationRule> OAuthRules =>
            _dataSourceOAuthRuleSet.GetRules(ValidationContext, _configuredDataSource);
    }
}
