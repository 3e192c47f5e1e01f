/*
 * Converts source data types in both directions between the domain interface and the process API
 * DTO DataType.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface IDataTypeConverter
{
    DataType ToSerializationModel(ISourceDataType domainDataType);
    ISourceDataType FromSerializationModel(DataType dataType);
}
