/*
 * Turns a pipeline reference into a resource pointer by casting the same object; it is registered
 * as one shared IPipelinePointerResolver.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources.Serialization
{
  [SingleInstance(As = new[] { typeof(IPipelinePointerResolver) })]
  public class PipelinePointerResolver : IPipelinePointerResolver
  {
    public IResourcePointer Resolve(IPipelineReference pipeline)
    {
      // A non-null pipeline that doesn't implement IResourcePointer throws InvalidCastException;
      // null passes through as null.
      return (IResourcePointer)pipeline;
    }
  }
}
