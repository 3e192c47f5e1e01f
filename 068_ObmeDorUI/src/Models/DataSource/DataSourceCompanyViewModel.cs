/*
 * Holds two setting keys, one for the selected companies and one for the primary company. Both are
 * set once by the constructor and are read-only afterwards.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource;

[UsedInTypeScript]
public class DataSourceCompanyViewModel
{
    public DataSourceCompanyViewModel(string selectedCompaniesSettingKey, string primaryCompanySettingKey)
    {
        SelectedCompaniesSettingKey = selectedCompaniesSettingKey;
        PrimaryCompanySettingKey = primaryCompanySettingKey;
    }

    public string SelectedCompaniesSettingKey { get; }
    public string PrimaryCompanySettingKey { get; }
}
