/*
 * Creates a validator for a single data source setting. It wraps the data source, the setting key
 * and the injected rule set in a DataSourceSettingRuleSetAdapter, then passes that adapter to the
 * concrete ValidatorFactory.
 */
using System.Runtime.CompilerServices;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation
{
internal class DataSourceSettingValidatorFactory : IDataSourceSettingValidatorFactory
{
    private readonly IDataSourceSettingRuleSet dynamicOptionsDependenciesRuleSet;
    private readonly ValidatorFactory _validatorFactory;

    public DataSourceSettingValidatorFactory
    (
        IDataSourceSettingRuleSet dynamicOptionsDependenciesRuleSet,
        ValidatorFactory validatorFactory
    )
    {
        this.dynamicOptionsDependenciesRuleSet = dynamicOptionsDependenciesRuleSet;
        this._validatorFactory = validatorFactory;
    }

    /// <summary>
    /// Every call makes a new adapter and a new validator. The adapter produces its rules only when
    /// the validator reads Rules, so no validation happens in this method.
    /// </summary>
    public IValidator<DataSourceSettingRuleSetAdapter> CreateValidatorForDataSourceSetting(IConfiguredDataSource dataSource, string settingKey)
    {
        var adapter = new DataSourceSettingRuleSetAdapter
        (
            settingKey,
            dataSource,
            dynamicOptionsDependenciesRuleSet
        );

        return _validatorFactory.CreateValidator(adapter);
    }
}
}
