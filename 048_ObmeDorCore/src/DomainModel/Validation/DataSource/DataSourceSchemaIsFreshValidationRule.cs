/*
 * Warns that a data source's stored source schema is stale, reading the data source from the
 * context.
 */
namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceSchemaIsFreshValidationRule : IValidationRule
{
	private readonly IReadOnlyDataSourceHelper _readOnlyDataSourceHelper;

	internal DataSourceSchemaIsFreshValidationRule(IValidationContext validationContext, IReadOnlyDataSourceHelper readOnlyDataSourceHelper)
	{
		_readOnlyDataSourceHelper = readOnlyDataSourceHelper;
		ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.DataSourceSchemaStale;

	public IValidationContext ValidationContext { get; }

	public Severity Severity
		=> Severity.Warning;

	public IStringFormatArguments MessageArguments
		=> new StringFormatArguments(ValidationContext.DataSource.Name);

	/// <summary>
	/// The || binds tighter than ?:, so null is returned when there is no schema refresh summary or
	/// when the helper says the source is or was read-only. In every other case IsSourceSchemaFresh
	/// is the verdict.
	/// </summary>
	public bool? Validate()
		=> ValidationContext.DataSource.LastRefreshSourceSchemaSettingSummary == null ||
			_readOnlyDataSourceHelper.IsOrWasReadOnly(ValidationContext.DataSource)
				? null
				: ValidationContext.DataSource.IsSourceSchemaFresh;
}
