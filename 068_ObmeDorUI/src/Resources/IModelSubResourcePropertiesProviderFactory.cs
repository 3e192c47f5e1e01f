/*
 * Contract for creating a sub-resource properties provider from a resource service and model
 * resource.
 */
namespace ObmeDor.UI.Resources
{
  using global::GarmeFen.Core.Resources;

  public interface IModelSubResourcePropertiesProviderFactory
  {
    IDesignModelSubResourcePropertiesProvider SubResourcePropertiesProvider(IContextualResourceService resourceService, ModelResource modelResource);
  }
}
