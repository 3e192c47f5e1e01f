/*
 * Converts history reporting settings, which take one of three domain shapes (SCD, compensating or
 * snapshotting), to and from a single SHistoryReportingSettings whose ReportingFormat says which
 * shape it holds. Serializing dispatches on the domain state with Match and fills only the column
 * settings that shape uses. Deserializing first normalizes the format through GetReportingFormat,
 * then switches on it to build the matching state. Column settings are converted by three injected
 * converters, and a revision date setting that converts to null is replaced by a default when
 * reading.
 */
namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

[SingleInstance(As = [typeof(IHistoryReportingSettingsConverter)])]
public class HistoryReportingSettingsConverter
    : ReferenceTypeConverter<IHistoryReportingSettingsState, SerializationModel.SHistoryReportingSettings>, IHistoryReportingSettingsConverter
{
    private readonly IHistoryCompensatingColumnSettingConverter _CompensatingColumnSettingConverter;

    /// <summary>
    /// Typed as the snapshot date converter and set from snapshotDateColumnSettingConverter; it is
    /// used only for the snapshotting shape.
    /// </summary>
    private readonly IHistorySnapshotDateColumnSettingConverter _ReportingDateColumnSettingConverter;

    private readonly IHistoryRevisionDateColumnSettingConverter _HistoryRevisionDateColumnSettingConverter;

    public HistoryReportingSettingsConverter(IHistoryCompensatingColumnSettingConverter compensatingColumnSettingConverter,
                                             IHistorySnapshotDateColumnSettingConverter snapshotDateColumnSettingConverter,
                                             IHistoryRevisionDateColumnSettingConverter revisionDateColumnSettingConverter)
    {
        _CompensatingColumnSettingConverter = compensatingColumnSettingConverter;
        _ReportingDateColumnSettingConverter = snapshotDateColumnSettingConverter;
        _HistoryRevisionDateColumnSettingConverter = revisionDateColumnSettingConverter;
    }

    protected override SerializationModel.SHistoryReportingSettings ToSerializationModelWhenNotNull(IHistoryReportingSettingsState domainModel)
    {
        // The three handlers here cover, in order, the SCD, compensating and snapshotting states,
        // and each builds a fresh SHistoryReportingSettings. SCD is written as ReportingFormat
        // None with only revision date settings. Compensating writes both compensating and
        // revision date settings. Snapshotting writes only snapshot date settings. In each case
        // the other column properties keep their defaults.
        return domainModel
           .Match(scdSettings => new SerializationModel.SHistoryReportingSettings
                                 {
                                     ReportingFormat = SerializationModel.SHistoryReportingFormat.None,
                                     RevisionDateColumnSettings =
                                         _HistoryRevisionDateColumnSettingConverter.ToSerializationModel(scdSettings.RevisionDateColumnSettings)
                                 },
                  compensatingSettings => new SerializationModel.SHistoryReportingSettings
                                          {
                                              ReportingFormat = SerializationModel.SHistoryReportingFormat.Compensating,
                                              CompensatingColumnSettings = _CompensatingColumnSettingConverter
                                                  .ToSerializationModel(compensatingSettings.CompensatingColumnSettings),
                                              RevisionDateColumnSettings =
                                                  _HistoryRevisionDateColumnSettingConverter.ToSerializationModel(compensatingSettings
                                                      .RevisionDateColumnSettings)
                                          },
                  snapshottingSettingsState => new SerializationModel.SHistoryReportingSettings
                                               {
                                                   ReportingFormat = SerializationModel.SHistoryReportingFormat.Snapshotting,
                                                   SnapshotDateColumnSettings = _ReportingDateColumnSettingConverter
                                                       .ToSerializationModel(snapshottingSettingsState.SnapshotDateColumnSettings)
                                               });
    }

    protected override IHistoryReportingSettingsState ToDomainModelWhenNotNull(SerializationModel.SHistoryReportingSettings serializationModel)
    {
        // Reads the normalized format rather than serializationModel.ReportingFormat directly, so
        // the switch below never sees Compensating without compensating column settings.
        var reportingFormat = GetReportingFormat(serializationModel);

        // Worked case: a stored Compensating record with null CompensatingColumnSettings comes
        // back from GetReportingFormat as None and is built as HistoryScdSettingsState. For None
        // and Compensating, if the revision date converter returns null,
        // HistoryRevisionDateColumnSettings.CreateDefault() supplies the settings; snapshotting
        // has no such fallback. Any other format value throws ArgumentOutOfRangeException.
        return reportingFormat switch
               {
                   SerializationModel.SHistoryReportingFormat.None => new HistoryScdSettingsState(_HistoryRevisionDateColumnSettingConverter
                                                                                                       .ToDomainModel(serializationModel
                                                                                                            .RevisionDateColumnSettings) ??
                                                                                                   HistoryRevisionDateColumnSettings
                                                                                                      .CreateDefault()),
                   SerializationModel.SHistoryReportingFormat.Compensating => new
                       HistoryCompensatingSettingsState(_CompensatingColumnSettingConverter.ToDomainModel(serializationModel
                                                            .CompensatingColumnSettings),
                                                        _HistoryRevisionDateColumnSettingConverter
                                                           .ToDomainModel(serializationModel.RevisionDateColumnSettings) ??
                                                        HistoryRevisionDateColumnSettings.CreateDefault()),
                   SerializationModel.SHistoryReportingFormat.Snapshotting => new
                       HistorySnapshottingSettingsState(_ReportingDateColumnSettingConverter.ToDomainModel(serializationModel
                                                            .SnapshotDateColumnSettings)),
                   _ => throw new ArgumentOutOfRangeException()
               };
    }

    /// <summary>
    ///     This method is used to support older versions of the SHistoryReportingSettings.
    ///     Serialization models marked as compensating that don't have the compensation set will be treated as normal SCD settings.
    /// </summary>
    private static SerializationModel.SHistoryReportingFormat GetReportingFormat(SerializationModel.SHistoryReportingSettings serializationModel)
    {
        // Only the Compensating-without-settings case is rewritten. A Snapshotting record with
        // null snapshot settings, for example, passes through unchanged.
        if (serializationModel.ReportingFormat == SerializationModel.SHistoryReportingFormat.Compensating &&
            serializationModel.CompensatingColumnSettings == null)
        {
            return SerializationModel.SHistoryReportingFormat.None;
        }

        return serializationModel.ReportingFormat;
    }
}
