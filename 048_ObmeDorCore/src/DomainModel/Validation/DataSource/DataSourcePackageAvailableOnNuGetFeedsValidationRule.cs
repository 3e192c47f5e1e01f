/*
 * Reports as an error, showing the data source's package id, a package flagged as missing on the
 * NuGet feeds; the caller computes the flag.
 */
namespace ObmeDor.Core.DomainModel.Validation.DataSource;

internal class DataSourcePackageAvailableOnNuGetFeedsValidationRule : IValidationRule
{
	private ObmeDor.Core.Source.IConfiguredDataSource dataSource;
	private bool isMissingOnNuGetFeeds;

	public DataSourcePackageAvailableOnNuGetFeedsValidationRule(IValidationContext validationContext, ObmeDor.Core.Source.IConfiguredDataSource dataSource, bool isMissingOnNuGetFeeds)
	{
		this.dataSource = dataSource;
		this.isMissingOnNuGetFeeds = isMissingOnNuGetFeeds;

		this.ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.DataSourcePackageIsNotOnNuGetFeeds;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Error;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(dataSource.PackageId);

	/// <summary>
	/// DataSourceRuleSet sets the flag when the version check throws and builds this rule only
	/// then, so on that path Validate always returns false.
	/// </summary>
	public bool? Validate()
		=> !isMissingOnNuGetFeeds;
}
