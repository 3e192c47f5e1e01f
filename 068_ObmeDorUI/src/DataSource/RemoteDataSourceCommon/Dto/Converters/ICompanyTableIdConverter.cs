/*
 * Converts company table ids in both directions between the domain type and the process API DTO,
 * which is named in full with global::.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ICompanyTableIdConverter
{
    CompanyTableId FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.CompanyTableId companyTable);
    global::Pelvazo.DataSourceProcess.Api.Dto.CompanyTableId ToSerializationModel(CompanyTableId companyTable);
}
