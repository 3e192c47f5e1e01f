/*
 * Creates a rule set that validates one setting of a configured data source, named by its key.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IDataSourceSettingRuleSetFactory
{
    IRuleSet CreateRuleSetForDataSourceSetting(
        IConfiguredDataSource dataSource,
        string settingKey
    );
}
