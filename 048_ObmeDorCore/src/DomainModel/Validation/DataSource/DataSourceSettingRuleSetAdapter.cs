/*
 * Presents one data source setting as a rule set. This lets the generic validator run whatever
 * rules the injected setting rule set yields for that data source and setting key.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource
{
public class DataSourceSettingRuleSetAdapter : IRuleSet
{
    private readonly string settingKey;
    private readonly IConfiguredDataSource dataSource;
    private readonly IDataSourceSettingRuleSet dependenciesRuleSet;

    public DataSourceSettingRuleSetAdapter
    (
        string settingKey,
        IConfiguredDataSource dataSource,
        IDataSourceSettingRuleSet dependenciesRuleSet
    )
    {
        this.settingKey = settingKey;
        this.dataSource = dataSource;
        this.dependenciesRuleSet = dependenciesRuleSet;
    }

    /// <summary>
    /// A new context is built on every access, and it holds only the data source.
    /// </summary>
    private ValidationContext ValidationContext => new ValidationContext { DataSource = dataSource };

    /// <summary>
    /// Rules are recomputed on every read and requested with CancellationToken.None. Building them
    /// through this path therefore cannot be cancelled by the token the validator receives.
    /// </summary>
    public IEnumerable<IValidationRule> Rules => dependenciesRuleSet.Rules(
        dataSource,
        settingKey,
        ValidationContext,
        System.Threading.CancellationToken.None);
}
}
