/*
 * Converts unpivot step settings between the domain and serialized forms, with one sub-object for
 * each column role. Four injected converters split the work: column ids, database object names,
 * data types and update options. The optional parts, the pivot key value and the measure column
 * reference, stay null in both directions instead of being converted. Saving materializes every
 * list; reading passes deferred sequences, so those entries are converted when UnpivotSettings
 * enumerates them.
 */
namespace ObmeDor.Serialization.Converters.TransformSettings;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Saves an unpivot step's four column lists in order: the unpivoted input columns (input column id, pivot key
/// value, the measure column they go to by id and name), the pivot column (id, name, data type), the pass-through
/// columns (id, update options) and the measure columns (id, name, data type override).
/// </summary>
[SingleInstance(As = new[] { typeof(IUnpivotSettingsConverter) })]
public class UnpivotSettingsConverter : ReferenceTypeConverter<UnpivotSettings, SUnpivotSettings>, IUnpivotSettingsConverter
{
    private readonly IColumnIdConverter columnIdConverter;
    private readonly IDatabaseObjectNameConverter databaseObjectNameConverter;
    // Handles both the pivot column's data type and each measure column's data type override.
    private readonly IColumnDataTypeConverter columnDataTypeConverter;
    private readonly IColumnUpdateOptionsConverter columnUpdateOptionsConverter;

    public UnpivotSettingsConverter(IColumnIdConverter columnIdConverter, IDatabaseObjectNameConverter databaseObjectNameConverter,
        IColumnDataTypeConverter columnDataTypeConverter, IColumnUpdateOptionsConverter columnUpdateOptionsConverter)
    {
        this.columnIdConverter = columnIdConverter;
        this.databaseObjectNameConverter = databaseObjectNameConverter;
        this.columnDataTypeConverter = columnDataTypeConverter;
        this.columnUpdateOptionsConverter = columnUpdateOptionsConverter;
    }

    // PivotKeyValue?.Value saves the wrapped string or null; a PivotKeyValue whose Value is null
    // is also saved as null and reads back as no key value at all. The measure column reference's
    // name is copied as it is, while pivot and measure column names go through the object name
    // converter. DataTypeOverride is saved under DataType. PivotColumnSettings is dereferenced
    // directly, so it must not be null.
    protected override SUnpivotSettings ToSerializationModelWhenNotNull(UnpivotSettings domainModel) =>
        new()
        {
            UnpivotColumnSettings = domainModel.UnpivotColumnSettings.Select(s => new SUnpivotColumnSettings
            {
                InputColumnId = columnIdConverter.ToSerializationModel(s.InputColumnId),
                PivotKeyValue = s.PivotKeyValue?.Value,
                MeasureColumn = s.MeasureColumn == null
                    ? null
                    : new SColumnReference { ColumnId = columnIdConverter.ToSerializationModel(s.MeasureColumn.ColumnId), Name = s.MeasureColumn.Name }
            }).ToList(),
            PivotColumnSettings = new SPivotColumnSettings
            {
                ColumnId = columnIdConverter.ToSerializationModel(domainModel.PivotColumnSettings.OutputColumnId),
                Name = databaseObjectNameConverter.ToSerializationModel(domainModel.PivotColumnSettings.Name),
                DataType = columnDataTypeConverter.ToSerializationModel(domainModel.PivotColumnSettings.DataType)
            },
            PassThroughColumnSettings = domainModel.PassThroughColumnSettings.Select(s => new SPassThroughColumnSettings
            {
                ColumnId = columnIdConverter.ToSerializationModel(s.OutputColumnId),
                Options = columnUpdateOptionsConverter.ToSerializationModel(s.ColumnUpdateOptions)
            }).ToList(),
            MeasureColumnSettings = domainModel.MeasureColumnSettings.Select(s => new SUnpivotMeasureColumnSettings
            {
                ColumnId = columnIdConverter.ToSerializationModel(s.OutputColumnId),
                Name = databaseObjectNameConverter.ToSerializationModel(s.Name),
                DataType = columnDataTypeConverter.ToSerializationModel(s.DataTypeOverride)
            }).ToList()
        };

    // The constructor order differs from the saved property order: unpivot columns, pivot column,
    // measure columns, then pass-through columns, while saving writes pass-through before measure.
    // Inside each unpivot entry the order is input id, measure reference, pivot key value. For
    // example, a saved entry with PivotKeyValue "Q1" and no MeasureColumn becomes
    // UnpivotColumnSettings(id, null, new PivotKeyValue("Q1")).
    protected override UnpivotSettings ToDomainModelWhenNotNull(SUnpivotSettings serializationModel) =>
        new(serializationModel.UnpivotColumnSettings.Select(s => new UnpivotColumnSettings(
                columnIdConverter.ToDomainModel(s.InputColumnId),
                s.MeasureColumn == null ? null : new UnpivotMeasureColumnReference(columnIdConverter.ToDomainModel(s.MeasureColumn.ColumnId), s.MeasureColumn.Name),
                s.PivotKeyValue == null ? null : new PivotKeyValue(s.PivotKeyValue))),
            new UnpivotPivotColumnSettings(
                columnIdConverter.ToDomainModel(serializationModel.PivotColumnSettings.ColumnId),
                databaseObjectNameConverter.ToDomainModel(serializationModel.PivotColumnSettings.Name),
                columnDataTypeConverter.ToDomainModel(serializationModel.PivotColumnSettings.DataType)),
            serializationModel.MeasureColumnSettings.Select(s => new UnpivotMeasureColumnSettings(
                columnIdConverter.ToDomainModel(s.ColumnId),
                databaseObjectNameConverter.ToDomainModel(s.Name),
                columnDataTypeConverter.ToDomainModel(s.DataType))),
            serializationModel.PassThroughColumnSettings.Select(s => new UnpivotPassThroughColumnSettings(
                columnIdConverter.ToDomainModel(s.ColumnId),
                columnUpdateOptionsConverter.ToDomainModel(s.Options))));
}
