using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation
{
    /// <summary>
    /// Makes the validator of one data source setting.
    /// </summary>
    public interface IDataSourceSettingValidatorFactory
    {
        IValidator<DataSourceSettingRuleSetAdapter> CreateValidatorForDataSourceSetting(IConfiguredDataSource dataSource, string settingKey);
    }
}
