/*
 * Converts per-column history tracking settings, made of a column id, a tracking type and update
 * options, between HistoryColumnSettings and SColumnTrackingTypes. The id and the options go
 * through injected converters, and the tracking type goes through ConvertByName.
 */
namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using Pelvazo.Text;

[SingleInstance(As = [typeof(IHistoryColumnSettingsConverter)])]
public class HistoryColumnSettingsConverter
    : ReferenceTypeConverter<HistoryColumnSettings, SerializationModel.SColumnTrackingTypes>, IHistoryColumnSettingsConverter
{
    private readonly IColumnIdConverter _ColumnIdConverter;

    private readonly IColumnUpdateOptionsConverter _ColumnUpdateOptionsConverter;

    /// <summary>
    /// Both converters are kept in readonly fields that are set only here.
    /// </summary>
    public HistoryColumnSettingsConverter(IColumnIdConverter columnIdConverter, IColumnUpdateOptionsConverter columnUpdateOptionsConverter)
    {
        _ColumnIdConverter = columnIdConverter;
        _ColumnUpdateOptionsConverter = columnUpdateOptionsConverter;
    }

    protected override SerializationModel.SColumnTrackingTypes ToSerializationModelWhenNotNull(HistoryColumnSettings domainModel)
    {
        // OutputColumnId is stored as ColumnId and ColumnUpdateOptions as Options.
        // ColumnTrackingType becomes SColumnTrackingType through ConvertByName rather than a cast.
        return new SerializationModel.SColumnTrackingTypes
               {
                   ColumnId = _ColumnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                   TrackingType = domainModel.ColumnTrackingType.ConvertByName<SerializationModel.SColumnTrackingType>(),
                   Options = _ColumnUpdateOptionsConverter.ToSerializationModel(domainModel.ColumnUpdateOptions)
               };
    }

    protected override HistoryColumnSettings ToDomainModelWhenNotNull(SerializationModel.SColumnTrackingTypes serializationModel)
    {
        // Named arguments map ColumnId, TrackingType and Options back to columnId,
        // columnTrackingType and options, reversing the renames made when serializing.
        return new HistoryColumnSettings(columnId: _ColumnIdConverter.ToDomainModel(serializationModel.ColumnId),
                                         columnTrackingType: serializationModel.TrackingType.ConvertByName<ColumnTrackingType>(),
                                         options: _ColumnUpdateOptionsConverter.ToDomainModel(serializationModel.Options));
    }
}
