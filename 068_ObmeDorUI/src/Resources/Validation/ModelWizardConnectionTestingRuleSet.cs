/*
 * Yields every data-source connection-testing rule and then one more rule. That last rule checks
 * that the configured data source was tested, with a policy that refuses offline data sources.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.UI.DataSourceMetadata.Validation;

namespace ObmeDor.UI.Resources.Validation
{
    public class ModelWizardConnectionTestingRuleSet : IRuleSet
    {
        private IConfiguredDataSource configuredDataSource;
        private DataSourceConnectionTestingRuleSet connectionTestingRuleSet;

        public ModelWizardConnectionTestingRuleSet(IConfiguredDataSource configuredDataSource,
                                                   DataSourceConnectionTestingRuleSet connectionTestingRuleSet)
        {
            this.configuredDataSource = configuredDataSource;
            this.connectionTestingRuleSet = connectionTestingRuleSet;
        }

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                foreach (var rule in connectionTestingRuleSet.Rules)
                {
                    yield return rule;
                }

                // Built anew on each enumeration and always yielded last, after all inner rules.
                yield return new DataSourceConnectionWasTestedValidationRule(new ValidationContext {DataSource = configuredDataSource}, new DoNotAllowOfflineDataSources());
            }
        }

        /// <summary>
        /// Its Allow always returns false, so the tested-connection rule never accepts an offline
        /// data source.
        /// </summary>
        private class DoNotAllowOfflineDataSources : ObmeDor.Core.DataSources.IAllowOfflineDataSources
        {
            public bool Allow()
            {
                return false;
            }
        }
    }
}
