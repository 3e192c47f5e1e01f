/*
 * Immutable record holding a setting key and two company-related flags, exposed as
 * ICompanyOptions.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public record CompanyOptions(string SettingKey, bool HasPrimaryCompany, bool HasCompanySourceParameters) : ICompanyOptions;
}
