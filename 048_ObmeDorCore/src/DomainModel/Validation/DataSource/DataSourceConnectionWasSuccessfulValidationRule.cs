/*
 * Reports a failed test-connection result with its message, using
 * TestConnectionResult.WasSuccessful as the verdict.
 */
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceConnectionWasSuccessfulValidationRule : IValidationRule
{
	private TestConnectionResult lastKnownConnectionStatus;
	private IAllowOfflineDataSources allowOfflineDataSources;

	public DataSourceConnectionWasSuccessfulValidationRule(IValidationContext validationContext, TestConnectionResult lastKnownConnectionStatus, IAllowOfflineDataSources allowOfflineDataSources)
	{
		this.lastKnownConnectionStatus = lastKnownConnectionStatus;
		this.allowOfflineDataSources = allowOfflineDataSources;
		this.ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.DataSourceConnectionFailed;

	public IValidationContext ValidationContext { get; }

	/// <summary>
	/// Allow() is called on every read of Severity. A failed connection is an error unless offline
	/// data sources are allowed, in which case it drops to a warning; the same switch drives
	/// DataSourceConnectionWasTestedValidationRule.
	/// </summary>
	public Severity Severity
		=> allowOfflineDataSources.Allow()
			? Severity.Warning
			: Severity.Error;

	public IStringFormatArguments MessageArguments
		=> new StringFormatArguments(lastKnownConnectionStatus.Message);

	public bool? Validate()
		=> lastKnownConnectionStatus.WasSuccessful();
}
