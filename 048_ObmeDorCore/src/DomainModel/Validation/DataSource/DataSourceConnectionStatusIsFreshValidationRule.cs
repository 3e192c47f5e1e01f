/*
 * Warns that a data source's last connection test is stale, reading the data source from the
 * context.
 */
namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceConnectionStatusIsFreshValidationRule : IValidationRule
{
	internal DataSourceConnectionStatusIsFreshValidationRule(IValidationContext validationContext)
	{
		this.ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.DataSourceConnectionStatusStale;

	public IValidationContext ValidationContext { get; }

	public Severity Severity
		=> Severity.Warning;

	public IStringFormatArguments MessageArguments
		=> new StringFormatArguments(ValidationContext.DataSource.Name);

	/// <summary>
	/// With no recorded test it gives null rather than false, leaving that case to
	/// DataSourceConnectionWasTestedValidationRule.
	/// </summary>
	public bool? Validate()
		=> ValidationContext.DataSource.LastKnownConnectionStatus == null
			? null
			: ValidationContext.DataSource.IsConnectionStatusFresh;
}
