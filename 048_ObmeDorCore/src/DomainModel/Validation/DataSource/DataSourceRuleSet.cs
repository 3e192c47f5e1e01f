/*
 * Produces the validation rules for one data source lazily, as an iterator. A global switch can
 * turn all of it off; otherwise the license, display-name, name-uniqueness and code-uniqueness
 * rules always come first. A package version check then decides the rest. A package with settings
 * from the future, or one whose check threw, gets a single rule saying so. A package that passed
 * the check goes on to the settings, parameter, connection, OAuth, gateway and schema-freshness
 * rules. Every rule shares a copy of the caller's context with DataSource set.
 */
using GarmeFen.Core.Security;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Validation.DataGateway;
using ObmeDor.Core.DomainModel.Validation.Parameters;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceRuleSet : IDataSourceRuleSet
{
	private IDataSourceMetadataFullRuleSet metadataRuleSet;
	private IDataGatewayRuleSet dataGatewayRuleSet;
	private IParameterRuleSet parameterRuleSet;
	private IDataSourceVersionChecker dataSourceVersionChecker;
	private IAllowOfflineDataSources allowOfflineDataSources;
	private IDataSourceOAuthRuleSet dataSourceOAuthRuleSet;
	private IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider;
	private IReadOnlyDataSourceHelper readOnlyDataSourceHelper;
	private OrganizationId organizationId;

	public DataSourceRuleSet(
		IDataSourceMetadataFullRuleSet metadataRuleSet,
		IDataGatewayRuleSet dataGatewayRuleSet,
		IParameterRuleSet parameterRuleSet,
		IDataSourceVersionChecker dataSourceVersionChecker,
		IAllowOfflineDataSources allowOfflineDataSources,
		IDataSourceOAuthRuleSet dataSourceOAuthRuleSet,
		IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider,
		IReadOnlyDataSourceHelper readOnlyDataSourceHelper,
		OrganizationId organizationId)
	{
		this.metadataRuleSet = metadataRuleSet;
		this.dataGatewayRuleSet = dataGatewayRuleSet;
		this.parameterRuleSet = parameterRuleSet;
		this.dataSourceVersionChecker = dataSourceVersionChecker;
		this.allowOfflineDataSources = allowOfflineDataSources;
		this.dataSourceOAuthRuleSet = dataSourceOAuthRuleSet;
		this.dataSourceLicenseUsageProvider = dataSourceLicenseUsageProvider;
		this.readOnlyDataSourceHelper = readOnlyDataSourceHelper;
		this.organizationId = organizationId;
	}

	public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
	{
		// Because this method is an iterator, the switch is read when enumeration starts, not when
		// GetRules is called.
		if (ModellerCoreSwitch.DisableDataSourceValidation.Enabled)
		{
			yield break;
		}

		// The with expression copies the caller's context and keeps its Model, so later rules can
		// read both the model and this data source.
		validationContext = validationContext with { DataSource = dataSource };

		yield return new DataSourceLicensedValidationRule(dataSource, dataSourceLicenseUsageProvider, validationContext);
		yield return new DataSourceDisplayNameNotEmptyValidationRule(validationContext, dataSource);
		yield return new DataSourceNameIsUniqueValidationRule(validationContext, dataSource);
		yield return new DataSourceCodeIsUniqueValidationRule(validationContext, dataSource);

		bool isPackageMissingOnNuGetFeeds = false;
		bool isPackageFromFuture = false;
		// Any exception from the version check, of any type, is taken to mean the package is
		// missing on the NuGet feeds. The check runs with CancellationToken.None, not the caller's
		// token.
		try
		{
			isPackageFromFuture = dataSourceVersionChecker.IsSettingsFromFuture(dataSource.Settings, dataSource.PackageId, CancellationToken.None);
		}
		catch
		{
			isPackageMissingOnNuGetFeeds = true;
		}

		// The two flags never both hold, because the missing flag is set only when the check threw
		// before the future flag was assigned.
		if (isPackageFromFuture)
		{
			yield return new DataSourceIsNotFromFutureValidationRule(validationContext, dataSource, isPackageFromFuture);
		}
		else if (isPackageMissingOnNuGetFeeds)
		{
			yield return new DataSourcePackageAvailableOnNuGetFeedsValidationRule(validationContext, dataSource, isPackageMissingOnNuGetFeeds);
		}
		else
		{
			foreach (IValidationRule rule in SettingRules(dataSource, validationContext, cancellationToken))
			{
				yield return rule;
			}

			foreach (IValidationRule rule in ParameterRules(dataSource, validationContext))
			{
				yield return rule;
			}

			// From here to the gateway rules the order matches DataSourceConnectionRuleSet.Rules,
			// which then adds connection settings rules instead of the schema freshness rule.
			foreach (TestConnectionResult connectionResult in dataSource.LastKnownConnectionStatus?.Results ?? [])
			{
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

			yield return new DataSourceSchemaIsFreshValidationRule(validationContext, readOnlyDataSourceHelper);
		}
	}

	private IEnumerable<IValidationRule> SettingRules(IConfiguredDataSource dataSource, ValidationContext validationContext, CancellationToken cancellationToken)
		=> metadataRuleSet.Rules(dataSource, validationContext, cancellationToken);

	/// <summary>
	/// Each user parameter is checked against all model parameters, each tagged with this data
	/// source's name. For example, 2 user parameters and 3 model parameters give two GetRules calls
	/// that each see the same 3 wrapped parameters. The context must carry a Model, since
	/// Model.Parameters is read here.
	/// </summary>
	private IEnumerable<IValidationRule> ParameterRules(IConfiguredDataSource dataSource, ValidationContext validationContext)
		=> dataSource.UserParameters
			.SelectMany(p => parameterRuleSet.GetRules(validationContext, p, dataSource, validationContext.Model.Parameters.Select(modelParam => new ParameterWithSource(modelParam, dataSource.Name))));
}
