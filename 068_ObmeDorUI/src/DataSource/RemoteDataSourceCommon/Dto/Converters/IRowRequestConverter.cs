/*
 * Converts a row request column into a DTO that pairs a column name with a data type.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface IRowRequestConverter
{
    ColumnNameAndDataType ToSerializationModel(IRowRequestColumn rowRequestColumn);
}
