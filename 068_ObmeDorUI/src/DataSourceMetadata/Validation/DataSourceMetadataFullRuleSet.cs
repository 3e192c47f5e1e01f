/*
 * This rule set covers every setting in a package's metadata, not only one page's settings or the
 * connection-affecting ones. Each setting's metadata is handed to the shared setting rule set
 * together with the data source, context and cancellation token. The rules are returned as one
 * flattened sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    /// <summary>
    /// When testing new data sources, created, configured, or saved.
    /// </summary>
    public class DataSourceMetadataFullRuleSet : IDataSourceMetadataFullRuleSet
    {
        private readonly ILatestDataSourceMetadataProvider _metadataProvider;
        private readonly IDataSourceSettingRuleSet _dataSourceSettingRuleSet;

        public DataSourceMetadataFullRuleSet(ILatestDataSourceMetadataProvider metadataProvider, IDataSourceSettingRuleSet dataSourceSettingRuleSet)
        {
            _metadataProvider = metadataProvider;
            _dataSourceSettingRuleSet = dataSourceSettingRuleSet;
        }

        public IEnumerable<IValidationRule> Rules(IConfiguredDataSource dataSource, ValidationContext validationContext, CancellationToken cancellationToken)
        {
            // The metadata is fetched when Rules is called, but rule creation for each setting is
            // deferred until the result is enumerated. The same token reaches both the metadata
            // fetch and every CreateRules call.
            var rules = _metadataProvider.GetMetadata(dataSource.PackageId, cancellationToken).SettingMetadataDefinitions.AllSettingsMetadata
                .SelectMany(s => _dataSourceSettingRuleSet.CreateRules(s, dataSource, validationContext, cancellationToken));

            return rules;
        }
    }
}
