/*
 * Yields the connection-related rules for a single data source on demand, all sharing one context
 * that carries only that data source. Each recorded test-connection result gets a success rule and
 * a warning rule under a copy of the context keyed by that result. Then come the tested and
 * freshness rules, the OAuth and gateway rule sets, and finally the connection settings rules. Up
 * to the gateway rules, this order repeats the connection block of DataSourceRuleSet.GetRules.
 */
using GarmeFen.Core.Security;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource;

public class DataSourceConnectionRuleSet : IRuleSet
{
	private IConfiguredDataSource dataSource;
	private IDataSourceConnectionSettingsRuleSet connectionSettingsRuleSet;
	private IDataGatewayRuleSet dataGatewayRuleSet;
	private IAllowOfflineDataSources allowOfflineDataSources;
	private IDataSourceOAuthRuleSet dataSourceOAuthRuleSet;
	private OrganizationId organizationId;

	public DataSourceConnectionRuleSet(
		IConfiguredDataSource dataSource,
		IDataSourceConnectionSettingsRuleSet connectionSettingsRuleSet,
		IDataGatewayRuleSet dataGatewayRuleSet,
		IAllowOfflineDataSources allowOfflineDataSources,
		IDataSourceOAuthRuleSet dataSourceOAuthRuleSet,
		OrganizationId organizationId)
	{
		this.dataSource = dataSource;
		this.connectionSettingsRuleSet = connectionSettingsRuleSet;
		this.dataGatewayRuleSet = dataGatewayRuleSet;
		this.allowOfflineDataSources = allowOfflineDataSources;
		this.dataSourceOAuthRuleSet = dataSourceOAuthRuleSet;
		this.organizationId = organizationId;
	}

	public IEnumerable<IValidationRule> Rules
	{
		get
		{
			ValidationContext validationContext = new ValidationContext { DataSource = dataSource };

			// A missing status and a null result list both fall back to an empty array, so an
			// untested source gets no per-result rules here.
			foreach (TestConnectionResult connectionResult in dataSource.LastKnownConnectionStatus?.Results ?? [])
			{
				// The with expression copies the shared context, so each result gets its own key
				// without changing the context used by the later rules.
				ValidationContext testConnectionContext = validationContext with { TestConnectionResultKey = connectionResult.Key };
				yield return new DataSourceConnectionWasSuccessfulValidationRule(testConnectionContext, connectionResult, allowOfflineDataSources);
				yield return new DataSourceConnectionWarningValidationRule(testConnectionContext, connectionResult);
			}

			yield return new DataSourceConnectionWasTestedValidationRule(validationContext, allowOfflineDataSources);
			yield return new DataSourceConnectionStatusIsFreshValidationRule(validationContext);

			foreach (IValidationRule rule in dataSourceOAuthRuleSet.GetRules(validationContext, dataSource))
			{
				yield return rule;
			}

			foreach (IValidationRule rule in dataGatewayRuleSet.GetRules(validationContext, dataSource, allowOfflineDataSources, organizationId))
			{
				yield return rule;
			}

			// Rules takes no token, so the settings rules run with CancellationToken.None.
			foreach (IValidationRule rule in connectionSettingsRuleSet.Rules(dataSource, validationContext, CancellationToken.None))
			{
				yield return rule;
			}
		}
	}
}
