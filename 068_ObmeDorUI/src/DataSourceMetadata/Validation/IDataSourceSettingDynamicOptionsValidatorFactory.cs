/*
 * Declares creation of the dynamic options rule set for one setting key of a configured data
 * source.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

public interface IDataSourceSettingDynamicOptionsValidatorFactory {
    DynamicOptionsRetrievalRuleSet CreateDynamicOptionsRuleSet(string settingKey, IConfiguredDataSource dataSource);
}
