/*
 * Converts a received source column DTO into the local SourceColumn, converting the data type
 * through the injected converter and copying everything else.
 */
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(ISourceColumnConverter) })]
public class SourceColumnConverter : ISourceColumnConverter
{
    private readonly IDataTypeConverter _dataTypeConverter;

    public SourceColumnConverter(
        IDataTypeConverter dataTypeConverter)
    {
        _dataTypeConverter = dataTypeConverter;
    }

    public SourceColumn FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SourceColumn sourceColumn)
    {
        // Name, caption, converted data type and key flag go to the constructor. Description and
        // the required, system and required-for-deletes flags are set afterwards in the
        // initializer.
        return new SourceColumn(
            sourceColumn.Name,
            sourceColumn.Caption,
            _dataTypeConverter.FromSerializationModel(sourceColumn.DataType),
            sourceColumn.IsKey)
        {
            Description = sourceColumn.Description,
            IsRequired = sourceColumn.IsRequired,
            IsSystem = sourceColumn.IsSystem,
            IsRequiredForDeletes = sourceColumn.IsRequiredForDeletes,
        };
    }
}
