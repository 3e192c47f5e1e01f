/*
 * Reports as an error a data source whose stored OAuth tokens are stale, naming the data source in
 * the message.
 */
namespace ObmeDor.Core.DomainModel.Validation.DataSource;

public class DataSourceOAuthTokensAreFreshValidationRule : IValidationRule
{
	private ObmeDor.Core.Source.IConfiguredDataSource dataSource;

	public DataSourceOAuthTokensAreFreshValidationRule(IValidationContext validationContext, ObmeDor.Core.Source.IConfiguredDataSource dataSource)
	{
		this.dataSource = dataSource;
		this.ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.DataSourceOAuthSettingsStale;

	public IValidationContext ValidationContext { get; }

	public Severity Severity
		=> Severity.Error;

	public IStringFormatArguments MessageArguments
		=> new StringFormatArguments(dataSource.Name);

	/// <summary>
	/// With no last OAuth settings the result is null rather than false; otherwise the data
	/// source's AreOAuthTokensFresh flag decides.
	/// </summary>
	public bool? Validate()
		=> !dataSource.LastOAuthSettings.Any()
			? null
			: dataSource.AreOAuthTokensFresh;
}
