/*
 * Converts a reference that names both a model and one of its pipelines, in both directions. The
 * two halves are handled separately by injected model-reference and pipeline-reference converters,
 * and this class only combines their results into a new object.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters;

public class ModelPipelineReferenceConverter :
    ReferenceTypeConverter<IModelPipelineReferenceState, SModelPipelineReference>,
    IModelPipelineReferenceConverter
{
    private readonly IPersistedModelReferenceConverter     modelReferenceConverter;
    private readonly IPersistedPipelineReferenceConverter pipelineReferenceConverter;

    public ModelPipelineReferenceConverter(
        IPersistedModelReferenceConverter modelReferenceConverter,
        IPersistedPipelineReferenceConverter pipelineReferenceConverter)
    {
        this.modelReferenceConverter    = modelReferenceConverter;
        this.pipelineReferenceConverter = pipelineReferenceConverter;
    }

    /// <summary>
    /// The serialized form holds the two converted references side by side; nothing else from the
    /// domain state is written.
    /// </summary>
    protected override SModelPipelineReference ToSerializationModelWhenNotNull(IModelPipelineReferenceState domainModel)
        => new()
        {
            ModelReference = modelReferenceConverter.ToSerializationModel(domainModel.ModelReference),
            PipelineReference = pipelineReferenceConverter.ToSerializationModel(domainModel.PipelineReference)
        };

    /// <summary>
    /// The model reference is passed to the constructor first and the pipeline reference second,
    /// matching the order the serializer writes them.
    /// </summary>
    protected override IModelPipelineReferenceState ToDomainModelWhenNotNull(
        SModelPipelineReference serializationModel)
        => new ModelPipelineReferenceState(
                                           modelReferenceConverter.ToDomainModel(serializationModel.ModelReference),
                                           pipelineReferenceConverter.ToDomainModel(serializationModel.PipelineReference));
}
