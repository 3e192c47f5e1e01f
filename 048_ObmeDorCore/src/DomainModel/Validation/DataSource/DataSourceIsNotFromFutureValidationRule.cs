/*
 * Reports as an error a data source whose settings the version checker marked as from the future,
 * using a flag the caller computes.
 */
namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceIsNotFromFutureValidationRule : IValidationRule
{
	private ObmeDor.Core.Source.IConfiguredDataSource dataSource;

	private bool isFromFuture;

	public DataSourceIsNotFromFutureValidationRule(IValidationContext validationContext, ObmeDor.Core.Source.IConfiguredDataSource dataSource, bool isFromFuture)
	{
		this.dataSource = dataSource;
		this.isFromFuture = isFromFuture;

		this.ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.DataSourceIsFromFuture;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Error;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(dataSource.Name);

	/// <summary>
	/// The verdict is fixed at construction. DataSourceRuleSet creates this rule only when
	/// IsSettingsFromFuture returned true, so on that path it always fails.
	/// </summary>
	public bool? Validate()
		=> !isFromFuture;
}
