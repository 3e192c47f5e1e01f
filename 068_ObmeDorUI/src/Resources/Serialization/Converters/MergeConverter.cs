/*
 * Converts a whole merge definition in both directions between the domain and serialization
 * models. A merge has four parts: a target pipeline reference, a list of additional pipelines, and
 * two column lists (match and mapped), each holding (column id, display name) pairs. Each part
 * goes to an injected converter: pipeline references to the model-pipeline reference converter,
 * each additional pipeline to the additional-pipeline converter, and the column pairs to the
 * column-id and display-name converters. Lists are rebuilt with Select and ToList, so their order
 * is kept in both directions.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters;

public class MergeConverter :
    ReferenceTypeConverter<IMergeState, SMerge>,
    IMergeConverter
{
    private readonly IModelPipelineReferenceConverter modelPipelineReferenceConverter;
    private readonly IAdditionalPipelineConverter     additionalPipelineConverter;
    private readonly IColumnIdConverter               columnIdConverter;
    private readonly IDisplayNameConverter            displayNameConverter;

    public MergeConverter(
        IModelPipelineReferenceConverter pipelineReferenceConverter,
        IAdditionalPipelineConverter additionalPipelineConverter,
        IColumnIdConverter columnIdConverter,
        IDisplayNameConverter displayNameConverter)
    {
        // The constructor parameter is named pipelineReferenceConverter but fills the
        // modelPipelineReferenceConverter field.
        modelPipelineReferenceConverter = pipelineReferenceConverter;
        this.additionalPipelineConverter = additionalPipelineConverter;
        this.columnIdConverter           = columnIdConverter;
        this.displayNameConverter        = displayNameConverter;
    }

    /// <summary>
    /// Each match or mapped column becomes a tuple with the id first and the name second, which the
    /// reverse method reads as Item1 and Item2. An empty list gives an empty list. A null list
    /// throws from Select, because LINQ rejects a null source.
    /// </summary>
    protected override SMerge ToSerializationModelWhenNotNull(IMergeState domainModel) => new()
    {
        MergeTarget = modelPipelineReferenceConverter.ToSerializationModel(domainModel.MergeTarget),
        AdditionalPipelines = domainModel.AdditionalPipelines
                                         .Select(p => additionalPipelineConverter.ToSerializationModel(p))
                                         .ToList(),
        MatchColumns = domainModel.MatchColumns
                                  .Select(c => (columnIdConverter.ToSerializationModel(c.ColumnId),
                                                displayNameConverter.ToSerializationModel(c.DisplayName)))
                                  .ToList(),
        MappedColumns = domainModel.MappedColumns
                                   .Select(c => (columnIdConverter.ToSerializationModel(c.ColumnId),
                                                 displayNameConverter.ToSerializationModel(c.DisplayName)))
                                   .ToList()
    };

    /// <summary>
    /// The MergeState arguments are positional: target, additional pipelines, match columns, mapped
    /// columns. Keep them in the order the serializer writes them, or the match and mapped lists
    /// would be swapped without any error. Each additional pipeline is converted on its own, so one
    /// failing entry fails the whole merge.
    /// </summary>
    protected override IMergeState ToDomainModelWhenNotNull(SMerge serializationModel)
        => new MergeState(
                          modelPipelineReferenceConverter.ToDomainModel(serializationModel.MergeTarget),
                          serializationModel
                             .AdditionalPipelines
                             .Select(p => additionalPipelineConverter.ToDomainModel(p))
                             .ToList(),
                          serializationModel.MatchColumns
                                            .Select(c => (
                                                             columnIdConverter.ToDomainModel(c.Item1),
                                                             displayNameConverter.ToDomainModel(c.Item2)
                                                         ))
                                            .ToList(),
                          serializationModel.MappedColumns
                                            .Select(c => (
                                                             columnIdConverter.ToDomainModel(c.Item1),
                                                             displayNameConverter.ToDomainModel(c.Item2)
                                                         ))
                                            .ToList());
}
