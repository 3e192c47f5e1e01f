/*
 * Converts column-mapping step settings in both directions. Each MappingColumnSettings becomes a
 * pair built with the column id converter and the column update options converter, and is rebuilt
 * from that pair on reading. Both directions keep list order, and each entry needs both
 * converters, one for each half of the pair.
 */
namespace ObmeDor.Serialization.Converters.TransformSettings;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Saves a mapping step's column mappings as (output column id, column update options) pairs, in order.
/// </summary>
[SingleInstance(As = new[] { typeof(IColumnMappingTransformSettingsConverter) })]
public class ColumnMappingTransformSettingsConverter : ReferenceTypeConverter<ColumnMappingTransformSettings, SColumnMapping>, IColumnMappingTransformSettingsConverter
{
    private readonly IColumnIdConverter columnIdConverter;
    private readonly IColumnUpdateOptionsConverter columnUpdateOptionsConverter;

    public ColumnMappingTransformSettingsConverter(IColumnIdConverter columnIdConverter, IColumnUpdateOptionsConverter columnUpdateOptionsConverter)
    {
        this.columnIdConverter = columnIdConverter;
        this.columnUpdateOptionsConverter = columnUpdateOptionsConverter;
    }

    // An empty ColumnSettings saves as an empty Options list, and ToList converts every entry at
    // once while saving.
    protected override SColumnMapping ToSerializationModelWhenNotNull(ColumnMappingTransformSettings domainModel) =>
        new()
        {
            Options = domainModel.ColumnSettings.Select(s => new SColumnUpdateOptionsMapping
            {
                ColumnId = columnIdConverter.ToSerializationModel(s.OutputColumnId),
                Options = columnUpdateOptionsConverter.ToSerializationModel(s.ColumnUpdateOptions)
            }).ToList()
        };

    // MappingColumnSettings takes the options before the column id, the reverse of the saved pair.
    // The sequence is passed deferred, so entries are converted when the settings object
    // enumerates it.
    protected override ColumnMappingTransformSettings ToDomainModelWhenNotNull(SColumnMapping serializationModel) =>
        new(serializationModel.Options.Select(m =>
            new MappingColumnSettings(columnUpdateOptionsConverter.ToDomainModel(m.Options), columnIdConverter.ToDomainModel(m.ColumnId))));
}
