/*
 * Converts unmap step settings as a plain ordered list of column ids, each passed through the
 * injected column id converter in both directions. An empty list round-trips as empty.
 */
namespace ObmeDor.Serialization.Converters.TransformSettings;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Saves the ids of a step's unmapped columns, in order.
/// </summary>
[SingleInstance(As = new[] { typeof(IUnmapTransformSettingsConverter) })]
public class UnmapTransformSettingsConverter : ReferenceTypeConverter<UnmapTransformSettings, SUnmap>, IUnmapTransformSettingsConverter
{
    private readonly IColumnIdConverter columnIdConverter;

    public UnmapTransformSettingsConverter(IColumnIdConverter columnIdConverter)
    {
        this.columnIdConverter = columnIdConverter;
    }

    protected override SUnmap ToSerializationModelWhenNotNull(UnmapTransformSettings domainModel) =>
        new() { UnmappedColumnIds = domainModel.UnmappedColumnIds.Select(columnIdConverter.ToSerializationModel).ToList() };

    // Both directions call ToList, so every id is converted at once and the domain object receives
    // a materialized list.
    protected override UnmapTransformSettings ToDomainModelWhenNotNull(SUnmap serializationModel) =>
        new(serializationModel.UnmappedColumnIds.Select(columnIdConverter.ToDomainModel).ToList());
}
