/*
 * Converts an additional pipeline in both directions between the domain and serialization models.
 * The pipeline reference goes to the model-pipeline reference converter, and the column ids and
 * display names go to the column-id and display-name converters. Both directions map two
 * dictionaries with the same shape: the key is a column id, and the value pairs the additional
 * pipeline's column id with a display name. The domain MatchColumnMappings pairs with the
 * serialized PrimaryColumnMappings, and MappedColumnMappings pairs with AdditionalColumnMappings,
 * so these pairings must stay aligned in both methods.
 */
using System.Collections.Immutable;
using System.Linq;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters;

public class AdditionalPipelineConverter :
    ReferenceTypeConverter<IAdditionalPipeline, SAdditionalPipeline>,
    IAdditionalPipelineConverter
{
    /// <summary>
    /// The same column-id converter handles both the dictionary keys and the column ids stored in
    /// the values.
    /// </summary>
    private readonly IModelPipelineReferenceConverter modelPipelineReferenceConverter;
    private readonly IColumnIdConverter              columnIdConverter;
    private readonly IDisplayNameConverter           displayNameConverter;

    public AdditionalPipelineConverter(
        IModelPipelineReferenceConverter modelPipelineReferenceConverter,
        IColumnIdConverter columnIdConverter,
        IDisplayNameConverter displayNameConverter)
    {
        this.modelPipelineReferenceConverter = modelPipelineReferenceConverter;
        this.columnIdConverter               = columnIdConverter;
        this.displayNameConverter            = displayNameConverter;
    }

    /// <summary>
    /// Each mapping entry becomes a value tuple with the additional column first and the display
    /// name second; the reverse method reads them back as Item1 and Item2, so this order must not
    /// change. If two domain keys convert to the same serialized key, ToDictionary throws
    /// ArgumentException rather than keeping either entry.
    /// </summary>
    protected override SAdditionalPipeline ToSerializationModelWhenNotNull(IAdditionalPipeline domainModel) => new()
    {
        PipelineReference = modelPipelineReferenceConverter.ToSerializationModel(domainModel.Pipeline),
        PrimaryColumnMappings = domainModel
                               .MatchColumnMappings
                               .ToDictionary(
                                             c => columnIdConverter.ToSerializationModel(c.Key),
                                             c => (columnIdConverter.ToSerializationModel(c.Value.AdditionalColumn),
                                                   displayNameConverter.ToSerializationModel(c.Value.DisplayName))),
        AdditionalColumnMappings = domainModel
                                  .MappedColumnMappings
                                  .ToDictionary(
                                                c => columnIdConverter.ToSerializationModel(c.Key),
                                                c => (columnIdConverter.ToSerializationModel(c.Value.AdditionalColumn),
                                                      displayNameConverter.ToSerializationModel(c.Value.DisplayName)))
    };

    /// <summary>
    /// Each serialized dictionary is converted into a plain dictionary first and then added to an
    /// empty ImmutableDictionary, so the source keys cannot repeat. Two serialized keys that map to
    /// the same ColumnId would make ToDictionary throw. The constructor takes the pipeline first,
    /// then the match mappings (from PrimaryColumnMappings), then the mapped mappings (from
    /// AdditionalColumnMappings). Swapping the two dictionary arguments would silently exchange the
    /// two mapping sets.
    /// </summary>
    protected override IAdditionalPipeline ToDomainModelWhenNotNull(SAdditionalPipeline serializationModel)
        => new AdditionalPipeline(
                                  modelPipelineReferenceConverter.ToDomainModel(serializationModel.PipelineReference),
                                  ImmutableDictionary<Core.Relational.ColumnId, (Core.Relational.ColumnId Model,
                                                          Core.DomainModel.DisplayName Name)>
                                     .Empty
                                     .AddRange(serializationModel
                                              .PrimaryColumnMappings
                                              .ToDictionary(
                                                            c => columnIdConverter.ToDomainModel(c.Key),
                                                            c => (columnIdConverter.ToDomainModel(c.Value.Item1),
                                                                  displayNameConverter.ToDomainModel(c.Value.Item2)))),
                                  ImmutableDictionary<Core.Relational.ColumnId, (Core.Relational.ColumnId Model,
                                                          Core.DomainModel.DisplayName Name)>
                                     .Empty
                                     .AddRange(serializationModel
                                              .AdditionalColumnMappings
                                              .ToDictionary(
                                                            c => columnIdConverter.ToDomainModel(c.Key),
                                                            c => (columnIdConverter.ToDomainModel(c.Value.Item1),
                                                                  displayNameConverter.ToDomainModel(c.Value.Item2)))));
}
