/*
 * Binds the injected data source setting rule set to one data source and setting key, returning an
 * IRuleSet whose rules are produced from that pair on demand.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class DataSourceSettingRuleSetFactory : IDataSourceSettingRuleSetFactory
    {
        private IDataSourceSettingRuleSet _dataSourceSettingRuleSet;

        public DataSourceSettingRuleSetFactory(IDataSourceSettingRuleSet dynamicOptionsDependenciesRuleSet)
        {
            _dataSourceSettingRuleSet = dynamicOptionsDependenciesRuleSet;
        }

        public IRuleSet CreateRuleSetForDataSourceSetting(IConfiguredDataSource dataSource, string settingKey)
        {
            return new DataSourceSettingRuleSetAdapter(settingKey, dataSource, _dataSourceSettingRuleSet);
        }

        /// <summary>
        /// Adapts the three-argument rule source to the parameterless IRuleSet.Rules shape by
        /// capturing the key and data source.
        /// </summary>
        private class DataSourceSettingRuleSetAdapter : IRuleSet
        {
            public DataSourceSettingRuleSetAdapter(string settingKey, IConfiguredDataSource dataSource, IDataSourceSettingRuleSet dependenciesRuleSet)
            {
                _settingKey = settingKey;
                _dataSource = dataSource;
                _dependenciesRuleSet = dependenciesRuleSet;
            }
            
            /// <summary>
            /// Builds a new context on each access, so every read of Rules gets its own context,
            /// holding only the data source.
            /// </summary>
            private ValidationContext ValidationContext => new ValidationContext()
            {
                DataSource = _dataSource
            };

            /// <summary>
            /// Rules are requested again on every read, with no cancellation possible, so nothing
            /// is cached and each enumeration reflects the data source's current state.
            /// </summary>
            public System.Collections.Generic.IEnumerable<IValidationRule> Rules => _dependenciesRuleSet.Rules(_dataSource, _settingKey, this.ValidationContext, System.Threading.CancellationToken.None);
            private string _settingKey;
            private IConfiguredDataSource _dataSource;
            private IDataSourceSettingRuleSet _dependenciesRuleSet;

        }
    }
}
