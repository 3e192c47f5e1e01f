/*
 * Converts a domain source data type to the host API DTO DataType.
 */
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.UI.DataSource.Proxy;

public interface IDataTypeConverter
{
    DataType ToSerializationModel(ISourceDataType domainDataType);
}
