/*
 * Applies the shared empty-name rule to data sources by giving NameNotEmptyValidationRule the data
 * source's Name as DisplayName and a data-source-specific validation code.
 */
namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceDisplayNameNotEmptyValidationRule : NameNotEmptyValidationRule
{
	private ObmeDor.Core.Source.IConfiguredDataSource dataSource;

	public DataSourceDisplayNameNotEmptyValidationRule(IValidationContext validationContext, ObmeDor.Core.Source.IConfiguredDataSource dataSource)
		: base(validationContext)
	{
		this.dataSource = dataSource;
	}

	public override Enum Code
		=> ValidationCode.EmptyDataSourceDisplayName;

	protected override string DisplayName => dataSource.Name;
}
