/*
 * Warns when one test-connection result came back as a warning, showing that result's message; the
 * shown rule sets create one instance per result.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceConnectionWarningValidationRule : IValidationRule
{
	private TestConnectionResult lastKnownConnectionStatus;

	public DataSourceConnectionWarningValidationRule(IValidationContext validationContext, TestConnectionResult lastKnownConnectionStatus)
	{
		this.lastKnownConnectionStatus = lastKnownConnectionStatus;
		this.ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.DataSourceConnectionWarning;

	public IValidationContext ValidationContext { get; }

	public Severity Severity
		=> Severity.Warning;

	public IStringFormatArguments MessageArguments
		=> new StringFormatArguments(lastKnownConnectionStatus.Message);

	/// <summary>
	/// Only ActionResultType.Warning fails. Any other result type passes this rule, so a failed
	/// result is left to the paired success rule.
	/// </summary>
	public bool? Validate()
		=> lastKnownConnectionStatus.ResultType != ActionResultType.Warning;
}
