/*
 * Turns a pipeline reference into the GarmeFen resource pointer for that pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Serialization.Converters;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization
{
    public interface IPipelinePointerResolver
    {
        GarmeFen.Core.Resources.IResourcePointer Resolve(IPipelineReference pipeline);
    }
}
