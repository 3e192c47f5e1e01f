/*
 * Holds fixed string keys, one setting key and two label keys, as static readonly fields.
 */
namespace Pelvazo.DataSource.Api.Metadata;
public static class GeneratedSettingKeys
{
	public static readonly string PrimaryCompanySettingKey = "PrimaryCompany";
}

public static class GeneratedLabelKeys
{
	public static readonly string SelectedCompaniesLabel = "SelectedCompaniesLabel";
	public static readonly string PrimaryCompanyLabel = "PrimaryCompanyLabel";
}
