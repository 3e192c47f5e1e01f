namespace ObmeDor.Serialization.Converters.TransformSettings;

using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;
using Pelvazo.Collections;

/// <summary>
/// Saves a union step's settings: the pipeline it unions with (as a pipeline reference) and its column mappings in
/// order, each through the union mapping converter; the step id is handed on for the mappings that need it.
/// </summary>
[SingleInstance(As = new[] { typeof(IUnionSettingsConverter) })]
public class UnionSettingsConverter : IUnionSettingsConverter
{
    private readonly Core.IPersistedPipelineReferenceConverter pipelineReferenceConverter;
    private readonly IUnionMappingConverter unionMappingConverter;

    public UnionSettingsConverter(Core.IPersistedPipelineReferenceConverter pipelineReferenceConverter, IUnionMappingConverter unionMappingConverter)
    {
        this.pipelineReferenceConverter = pipelineReferenceConverter;
        this.unionMappingConverter = unionMappingConverter;
    }

    public SUnion ToSerializationModel(UnionSettings domainModel) =>
        new()
        {
            UnionPipelineResourceId = pipelineReferenceConverter.ToSerializationModel(domainModel.UnionPipeline),
            Mappings = domainModel.ColumnSettings.Select(m => unionMappingConverter.ToSerializationModel(m.Maybe()).OrNull()).ToList()
        };

    public UnionSettings ToDomainModel(Guid stepId, SUnion serializationModel) =>
        new(pipelineReferenceConverter.ToDomainModel(serializationModel.UnionPipelineResourceId),
            serializationModel.Mappings.Select(m => unionMappingConverter.ToDomainModel(stepId, m.Maybe()).OrNull()).ToList());
}
