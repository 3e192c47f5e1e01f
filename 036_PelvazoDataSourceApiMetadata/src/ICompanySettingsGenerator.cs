/*
 * Contract for building selected-companies and primary-company setting metadata from
 * MCompanyOptions.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.DataSource.Api.Metadata.Serialization;

namespace Pelvazo.DataSource.Api.Metadata
{
    public interface ICompanySettingsGenerator
    {
        
        OptionedStringListDataSourceSettingMetadata SelectedCompaniesSettingMetadata(
            MCompanyOptions companyOptions);

        IDataSourceSettingMetadata PrimaryCompanySettingMetadata(
            MCompanyOptions companyOptions); 
    }
}
