/*
 * Lets domain-level validation request rules for a setting by data source and key. It looks up
 * that setting's metadata in the latest metadata for the data source's package and hands it, with
 * the same context and token, to the UI-level rule set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using DomainValidationContext = ObmeDor.Core.DomainModel.Validation.ValidationContext;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

public class DataSourceSettingRuleSetAdapter : Core.DomainModel.Validation.IDataSourceSettingRuleSet
{
    private ILatestDataSourceMetadataProvider metadataProvider;
    private IDataSourceSettingRuleSet dataSourceSettingRuleSet;

    public DataSourceSettingRuleSetAdapter(
        ILatestDataSourceMetadataProvider metadataProvider,
        IDataSourceSettingRuleSet dataSourceSettingRuleSet)
    {
        this.metadataProvider = metadataProvider;
        this.dataSourceSettingRuleSet = dataSourceSettingRuleSet;
    }

    public IEnumerable<Core.DomainModel.Validation.IValidationRule> Rules(IConfiguredDataSource dataSource, string settingKey,
        DomainValidationContext validationContext, CancellationToken cancellationToken)
    {
        var setting = GetSetting(dataSource, settingKey, cancellationToken);
        return dataSourceSettingRuleSet.CreateRules(setting, dataSource, validationContext, cancellationToken);
    }

    private IDataSourceSettingMetadata GetSetting(IConfiguredDataSource dataSource, string settingKey, CancellationToken cancellationToken)
    {
        // Single throws if no setting has the key or if several do, so the key must name exactly
        // one setting in the package's metadata.
        return metadataProvider.GetMetadata(dataSource.PackageId, cancellationToken).SettingMetadataDefinitions
            .AllSettingsMetadata.Single(s => s.Key == settingKey);
    }
}
