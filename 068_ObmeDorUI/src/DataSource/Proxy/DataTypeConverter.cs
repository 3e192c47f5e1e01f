using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DataTypes;
using DataSourceProcessDto = Pelvazo.DataSourceProcess.Host.Api.Dto;

namespace ObmeDor.UI.DataSource.Proxy;

/// <summary>
/// The data type converter provides conversion from the domain model data types to the data type serialization model dtos.
/// </summary>
[SingleInstance(As = [typeof(IDataTypeConverter)])]
public class DataTypeConverter : IDataTypeConverter
{
    /// <inheritdoc />
    public DataSourceProcessDto.DataType ToSerializationModel(ISourceDataType domainDataType) =>
        domainDataType.Match(
            stringDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.String, Length = stringDataType.Length },
            dateTimeDataType => new DataSourceProcessDto.DataType
            {
                TypeName = DataSourceProcessDto.DataTypeName.DateTime,
                TimeZoneId = dateTimeDataType.TimeZoneId
            },
            dateDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Date },
            binaryDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Binary, Length = binaryDataType.Length },
            booleanDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Boolean },
            guidDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Guid },
            floatDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Float },
            doubleDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Double },
            decimalDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Decimal },
            integerDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Integer },
            longDataType => new DataSourceProcessDto.DataType { TypeName = DataSourceProcessDto.DataTypeName.Long });
}
