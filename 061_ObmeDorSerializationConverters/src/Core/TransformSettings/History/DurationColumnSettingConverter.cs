/*
 * Converts the settings of a history duration column, made of an output column id, a name and a
 * data type, between DurationColumnSettings and SHistoryDurationColumnSettings, passing each part
 * to one of three injected converters held in readonly fields.
 */
namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

[SingleInstance(As = [typeof(IDurationColumnSettingConverter)])]
public class DurationColumnSettingConverter
    : ReferenceTypeConverter<DurationColumnSettings, SerializationModel.SHistoryDurationColumnSettings>, IDurationColumnSettingConverter
{
    private readonly IColumnIdConverter _ColumnIdConverter;

    private readonly IDatabaseObjectNameConverter _DatabaseObjectNameConverter;

    private readonly IColumnDataTypeConverter _DataTypeConverter;

    /// <summary>
    /// The fields are readonly and assigned only here, so the shared single instance never changes
    /// after construction.
    /// </summary>
    public DurationColumnSettingConverter(IColumnIdConverter columnIdConverter,
                                          IColumnDataTypeConverter dataTypeConverter,
                                          IDatabaseObjectNameConverter databaseObjectNameConverter)
    {
        _ColumnIdConverter = columnIdConverter;
        _DataTypeConverter = dataTypeConverter;
        _DatabaseObjectNameConverter = databaseObjectNameConverter;
    }

    protected override SerializationModel.SHistoryDurationColumnSettings ToSerializationModelWhenNotNull(DurationColumnSettings domainModel)
    {
        // The domain property OutputColumnId is stored under ColumnId, while Name and DataType
        // keep their names.
        return new SerializationModel.SHistoryDurationColumnSettings
               {
                   ColumnId = _ColumnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                   Name = _DatabaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                   DataType = _DataTypeConverter.ToSerializationModel(domainModel.DataType)
               };
    }

    protected override DurationColumnSettings ToDomainModelWhenNotNull(SerializationModel.SHistoryDurationColumnSettings serializationModel)
    {
        // Named arguments bind each converted part to its parameter, so the argument order written
        // here does not have to match the DurationColumnSettings constructor. This class's own
        // constructor takes the data type converter before the name converter.
        return new DurationColumnSettings(columnId: _ColumnIdConverter.ToDomainModel(serializationModel.ColumnId),
                                          name: _DatabaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                                          dataType: _DataTypeConverter.ToDomainModel(serializationModel.DataType));
    }
}
