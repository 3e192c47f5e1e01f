/*
 * Decides whether the settings reached from a given setting key validate without Error-severity
 * results against a configured data source. It loads the latest metadata for the data source's
 * package and asks the dependent-settings retriever for the settings linked to the key among that
 * package's definitions. It then builds a rule set for each returned key against the data source
 * and validates each one at Error severity.
 */
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata
{
    public class DataSourceSettingDependenciesValidJudge : IDataSourceSettingDependenciesValidJudge
    {
        private readonly ILatestDataSourceMetadataProvider metadataProvider;
        private readonly IDependentSettingsRetriever dependentSettingsRetriever;
        private readonly IDataSourceSettingRuleSetFactory dataSourceSettingRuleSetFactory;
        private readonly IValidator validator;

        public DataSourceSettingDependenciesValidJudge(
            ILatestDataSourceMetadataProvider metadataProvider,
            IDependentSettingsRetriever dependentSettingsRetriever,
            IDataSourceSettingRuleSetFactory dataSourceSettingRuleSetFactory,
            IValidator validator)
        {
            this.metadataProvider = metadataProvider;
            this.dependentSettingsRetriever = dependentSettingsRetriever;
            this.dataSourceSettingRuleSetFactory = dataSourceSettingRuleSetFactory;
            this.validator = validator;
        }

        public bool AreDependenciesValid(string settingKey, IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            var metadata = metadataProvider.GetMetadata(dataSource.PackageId, cancellationToken);
            var settingsMetaDataDefinitions = metadata.SettingMetadataDefinitions;

            var retrievalAwareConnection =
                dependentSettingsRetriever.GetAllDependentSettingsPostOrder(settingKey, settingsMetaDataDefinitions);
            // Select is lazy, so each rule set is built only when None enumerates it, inside this
            // same call.
            var retrievalAwareRuleSets = retrievalAwareConnection
                .Select(s => dataSourceSettingRuleSetFactory.CreateRuleSetForDataSourceSetting(dataSource, s.Key));
            // None is given HasErrors as its predicate, and its result is returned directly as the
            // answer.
            var anyRuleSetHasErrors = retrievalAwareRuleSets.None(ruleSet => HasErrors(ruleSet, cancellationToken));

            return anyRuleSetHasErrors;
        }

        private bool HasErrors(IRuleSet ruleSet, CancellationToken cancellationToken)
        {
            // Validation is requested at Error severity, and only the entries that Errors()
            // returns from the result are counted.
            var results = validator.ValidateSeverity(ruleSet, Severity.Error, cancellationToken);
            var hasErrors = results.Errors().Any();

            return hasErrors;
        }
    }
}
