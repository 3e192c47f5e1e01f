/*
 * Fails when any other top-level model data source has the same name as this one, ignoring case;
 * for example, Sales and SALES collide.
 */
using Pelvazo.Text;
using Pelvazo.Collections;
namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceNameIsUniqueValidationRule : IValidationRule
{
	private ObmeDor.Core.Source.IConfiguredDataSource dataSource;

	public DataSourceNameIsUniqueValidationRule(IValidationContext validationContext, ObmeDor.Core.Source.IConfiguredDataSource dataSource)
	{
		this.dataSource = dataSource;
		this.ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.DataSourceNameIsNotUnique;

	public IValidationContext ValidationContext { get; }

	public Severity Severity
		=> Severity.Error;

	public IStringFormatArguments MessageArguments
		=> new StringFormatArguments(dataSource.Name);

	/// <summary>
	/// Equals excludes this data source itself. Additional data sources that are not in
	/// Model.DataSources are not compared.
	/// </summary>
	public bool? Validate()
		=> ValidationContext.Model.DataSources
			.Where(ds => !ds.Equals(dataSource))
			.None(d => d.Name.EqualsIgnoreCase(dataSource.Name));
}
