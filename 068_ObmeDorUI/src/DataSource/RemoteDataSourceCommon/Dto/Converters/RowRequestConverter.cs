/*
 * Converts a requested row column into the name-and-data-type DTO sent to the data source process.
 * The name is copied and the data type goes through the injected data type converter.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Filter;
using ObmeDor.DataSource.Schema;
using Pelvazo.Utilities;
using ModellerDataSource = ObmeDor.DataSource;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(IRowRequestConverter) })]
public class RowRequestConverter : IRowRequestConverter
{
    private readonly IDataTypeConverter _dataTypeConverter;

    public RowRequestConverter(IDataTypeConverter dataTypeConverter)
    {
        _dataTypeConverter = dataTypeConverter;
    }

    public ColumnNameAndDataType ToSerializationModel(IRowRequestColumn rowRequestColumn)
    {
        // This runs in the outgoing direction: unlike the FromSerializationModel converters, it
        // builds the wire model from the local column.
        return new ColumnNameAndDataType
        {
            Name = rowRequestColumn.Name,
            DataType = _dataTypeConverter.ToSerializationModel(rowRequestColumn.DataType),
        };
    }
}
