/*
 * Converts companies in both directions between the schema Company and the API DTO, which is
 * aliased as DataSourceModel.
 */
using ObmeDor.DataSource.Schema;
using DataSourceModel = Pelvazo.DataSource.Api.Common.Dto.Company;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ICompanyConverter
{
    Company FromSerializationModel(DataSourceModel company);
    DataSourceModel ToSerializationModel(Company company);
}
