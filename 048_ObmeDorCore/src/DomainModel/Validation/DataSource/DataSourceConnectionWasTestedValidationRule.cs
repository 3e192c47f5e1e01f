/*
 * Reports a data source whose connection has never been tested, as an error unless offline data
 * sources are allowed.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DataSources;

namespace ObmeDor.Core.DomainModel.Validation.DataSource;

public class DataSourceConnectionWasTestedValidationRule : IValidationRule
{
	private IAllowOfflineDataSources allowOfflineDataSources;

	public DataSourceConnectionWasTestedValidationRule(IValidationContext validationContext, IAllowOfflineDataSources allowOfflineDataSources)
	{
		this.allowOfflineDataSources = allowOfflineDataSources;
		this.ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.DataSourceConnectionNotTested;

	public IValidationContext ValidationContext { get; }

	public Severity Severity
		=> allowOfflineDataSources.Allow()
			? Severity.Warning
			: Severity.Error;

	public IStringFormatArguments MessageArguments
		=> new StringFormatArguments(ValidationContext.DataSource.Name);

	/// <summary>
	/// A source whose settings list is empty gets null. Otherwise any recorded status passes, stale
	/// or not, since staleness belongs to DataSourceConnectionStatusIsFreshValidationRule.
	/// </summary>
	public bool? Validate()
		=> ValidationContext.DataSource.Settings.Settings.None()
			? null
			: ValidationContext.DataSource.LastKnownConnectionStatus != null;
}
