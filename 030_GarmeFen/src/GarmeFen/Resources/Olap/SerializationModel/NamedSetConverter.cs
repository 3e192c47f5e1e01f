/*
 * Converts a domain named set into its serialized record, converting its sets and parent hierarchy
 * through the query converter and then adding the common OLAP resource properties.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Resources.CellSets.SerializationModel;
using Pelvazo.Query.QueryParts;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;
using Resource = GarmeFen.Core.Resources.SerializationModels.Resource;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Olap.SerializationModel;

[SingleInstance(As = [typeof(NamedSetConverter), typeof(IDomainResourceConverter<PelvazoNamedSet>)])]
public class NamedSetConverter : IDomainResourceConverter<PelvazoNamedSet>
{
    /// <summary>
    /// The interface path always uses the default query serialization options.
    /// </summary>
    public Resource ToSerialized(PelvazoNamedSet domain)
        => ToSerializedNamedSet(domain);

    public static NamedSet ToSerializedNamedSet(PelvazoNamedSet domain, QuerySerializationOptions queryOptions = default)
    {
        // ParentHierarchy is serialized only when the domain hierarchy holds a value, and stays
        // null otherwise; MarkForReview is taken from PromptOnImport. The shared OLAP properties
        // are applied last, on the record already built.
        return new NamedSet
            {
                Sets = QueryConverter.ToSerializedSets(domain.SetList, queryOptions),
                ParentHierarchy = domain.ParentHierarchy is { HasValue: true } hierarchy
                                      ? QueryConverter.ToSerializedHierarchy(hierarchy.Value, queryOptions)
                                      : null,
                DisplayFolder = domain.DisplayFolder?.Value,
                MarkForReview = domain.PromptOnImport,
            }
            .WithSerializedOlapResourceProperties(domain);
    }
}
