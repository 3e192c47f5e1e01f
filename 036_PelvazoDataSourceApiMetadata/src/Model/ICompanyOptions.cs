/*
 * Company options: a setting key and two boolean flags.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public interface ICompanyOptions
    {
        string SettingKey { get; }
        bool HasPrimaryCompany { get; }
        bool HasCompanySourceParameters { get; }
    }
}
