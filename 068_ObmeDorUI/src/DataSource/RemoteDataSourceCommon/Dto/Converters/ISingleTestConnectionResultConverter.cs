/*
 * Converts one process API test connection result DTO into the domain TestConnectionResult.
 */
using ObmeDor.DataSource.TestConnection;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISingleTestConnectionResultConverter
{
    TestConnectionResult FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.TestConnectionResult connectionResult);
}
