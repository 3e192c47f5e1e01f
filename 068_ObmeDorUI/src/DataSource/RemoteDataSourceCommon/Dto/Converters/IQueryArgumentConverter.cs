/*
 * Converts a query argument, whether plain or composite, into the process API DTO.
 */
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface IQueryArgumentConverter
{
    global::Pelvazo.DataSourceProcess.Api.Dto.QueryArgument ToSerializationModel(IQueryArgument argument);
}
