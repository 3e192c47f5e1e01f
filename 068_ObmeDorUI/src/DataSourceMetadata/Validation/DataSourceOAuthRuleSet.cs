/*
 * This rule set decides whether OAuth rules apply to a data source and, if they do, yields three
 * of them. The Autofac attribute registers one shared instance exposed as IDataSourceOAuthRuleSet,
 * so every caller uses the same caching token repository. GetRules is an iterator, so neither the
 * OAuth check nor rule construction runs until the result is enumerated.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    [SingleInstance(As = new []{typeof(IDataSourceOAuthRuleSet)})]
    public class DataSourceOAuthRuleSet : IDataSourceOAuthRuleSet
    {
        private readonly IIsOAuthEnabledJudge _oAuthEnabledJudge;
        private readonly ICachingOAuthTokensRepository _oAuthTokensRepository;

        public DataSourceOAuthRuleSet(
            IIsOAuthEnabledJudge oAuthEnabledJudge,
            ICachingOAuthTokensRepository oAuthTokensRepository)
        {
            _oAuthEnabledJudge = oAuthEnabledJudge;
            _oAuthTokensRepository = oAuthTokensRepository;
        }

        public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IConfiguredDataSource dataSource)
        {
            // This is true when the source has a DataGatewayId and false when it has none.
            var isTenantSaaS = dataSource.DataGatewayId.Select(_ => true).Or(false);

            if (!_oAuthEnabledJudge.OAuthEnabled(
                    dataSource.Capabilities,
                    dataSource.Settings,
                    dataSource.StoredFile,
                    isTenantSaaS)
               )
            {
                // When the judge reports OAuth as disabled, the sequence is empty and no OAuth
                // rule runs.
                yield break;
            }

            // The three rules are yielded in this order: not revoked, which uses the shared token
            // repository, then tokens are fresh, then tokens are present.
            yield return new DataSourceOAuthTokenNotRevokedValidationRule(validationContext, dataSource, _oAuthTokensRepository);
            yield return new DataSourceOAuthTokensAreFreshValidationRule(validationContext, dataSource);
            yield return new DataSourceHasOAuthTokensValidationRule(validationContext, dataSource);
        }
    }
}
