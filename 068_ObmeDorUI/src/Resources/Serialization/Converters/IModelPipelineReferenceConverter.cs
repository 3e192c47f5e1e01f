using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IModelPipelineReferenceState to and from its serialization model SModelPipelineReference; implemented by ModelPipelineReferenceConverter.
    /// </summary>
    public interface IModelPipelineReferenceConverter : ISerializationConverter<IModelPipelineReferenceState, SModelPipelineReference>
    {
    }
}
