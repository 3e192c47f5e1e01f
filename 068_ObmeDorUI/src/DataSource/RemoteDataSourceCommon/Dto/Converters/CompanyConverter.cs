/*
 * Converts companies in both directions between the domain schema and the API DTO. The caption is
 * copied unchanged. The string value is wrapped in CompanyValue on the way in and cast back to
 * string on the way out, so a round trip keeps both fields.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.DataSource.Schema;
using Pelvazo.Primitives;
using Company = Pelvazo.DataSource.Api.Common.Dto.Company;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    public class CompanyConverter : ICompanyConverter
    {
        public ObmeDor.DataSource.Schema.Company FromSerializationModel(Company company)
        {
            return new ObmeDor.DataSource.Schema.Company(company.Caption, new CompanyValue(company.Value));
        }

        public Company ToSerializationModel(ObmeDor.DataSource.Schema.Company company)
        {
            return new Company
            {
                Caption = company.Caption,
                Value = (string)company.Value
            };
        }
    }
}
