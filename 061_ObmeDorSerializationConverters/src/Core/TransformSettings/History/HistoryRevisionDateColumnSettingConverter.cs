/*
 * Converts the settings of the history revision date column, made of its output column id and its
 * name, between HistoryRevisionDateColumnSettings and SHistoryRevisionDateColumnSettings, using
 * the injected column id and database object name converters.
 */
namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

[SingleInstance(As = [typeof(IHistoryRevisionDateColumnSettingConverter)])]
public class HistoryRevisionDateColumnSettingConverter
    : ReferenceTypeConverter<HistoryRevisionDateColumnSettings, SerializationModel.SHistoryRevisionDateColumnSettings>,
      IHistoryRevisionDateColumnSettingConverter
{
    private readonly IColumnIdConverter _ColumnIdConverter;

    private readonly IDatabaseObjectNameConverter _DatabaseObjectNameConverter;

    public HistoryRevisionDateColumnSettingConverter(IColumnIdConverter columnIdConverter, IDatabaseObjectNameConverter databaseObjectNameConverter)
    {
        _ColumnIdConverter = columnIdConverter;
        _DatabaseObjectNameConverter = databaseObjectNameConverter;
    }

    protected override SerializationModel.SHistoryRevisionDateColumnSettings ToSerializationModelWhenNotNull(
        HistoryRevisionDateColumnSettings domainModel)
    {
        // OutputColumnId is stored as ColumnId. Unlike the duration column settings, no data type
        // is written.
        return new SerializationModel.SHistoryRevisionDateColumnSettings
               {
                   ColumnId = _ColumnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                   Name = _DatabaseObjectNameConverter.ToSerializationModel(domainModel.Name)
               };
    }

    protected override HistoryRevisionDateColumnSettings ToDomainModelWhenNotNull(
        SerializationModel.SHistoryRevisionDateColumnSettings serializationModel)
    {
        return new HistoryRevisionDateColumnSettings(columnId: _ColumnIdConverter.ToDomainModel(serializationModel.ColumnId),
                                                     name: _DatabaseObjectNameConverter.ToDomainModel(serializationModel.Name));
    }
}
