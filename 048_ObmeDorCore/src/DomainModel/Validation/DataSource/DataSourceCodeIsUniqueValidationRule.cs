/*
 * Warns when another data source in the same primary-and-additional group uses this data source's
 * code. It collects every model data source that lists this one among its additional sources and
 * appends this one. It expands each to itself plus its additional sources and drops duplicates. It
 * then passes when IsSingular holds for the codes equal to this one's.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourceCodeIsUniqueValidationRule : IValidationRule
{
	private ObmeDor.Core.Source.IConfiguredDataSource dataSource;

	public DataSourceCodeIsUniqueValidationRule(IValidationContext validationContext, ObmeDor.Core.Source.IConfiguredDataSource dataSource)
	{
		this.dataSource = dataSource;
		this.ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.DataSourceCodeAlreadyExists;

	public IValidationContext ValidationContext { get; }

	public Severity Severity
		=> Severity.Warning;

	public IStringFormatArguments MessageArguments
		=> new StringFormatArguments(dataSource.Code);

	public bool? Validate()
		=> GetDataSourceCodeCollisionCandidates()
			.Where(c => c.Equals(dataSource.Code))
			.IsSingular();

	private IEnumerable<DataSourceCode> GetDataSourceCodeCollisionCandidates()
		=> GetDataSourceCollisionCandidates()
			.Select(ds => ds.Code);

	private IEnumerable<IConfiguredDataSource> GetDataSourceCollisionCandidates()
		=> ValidationContext.Model.DataSources
			.Where(IsAdditionalDataSourceOf)
			.Append(dataSource)
			.SelectMany(GetPrimaryAndAdditionalDataSources)
			.Distinct();

	private bool IsAdditionalDataSourceOf(IConfiguredDataSource primaryDataSource)
		=> primaryDataSource.AdditionalDataSources.Any(ds => ds.Equals(dataSource));

	private static IEnumerable<IConfiguredDataSource> GetPrimaryAndAdditionalDataSources(IConfiguredDataSource primaryDataSource)
	{
		yield return primaryDataSource;

		foreach (IConfiguredDataSource additionalDataSource in primaryDataSource.AdditionalDataSources)
		{
			yield return additionalDataSource;
		}
	}
}
