/*
 * Creates a new properties provider on each call, wrapping the model resource in a provider and
 * passing the resource service alongside.
 */
namespace ObmeDor.UI.Resources
{
  using Autofac.AttributeExtensions;
  using global::GarmeFen.Core.Resources;
  using global::ObmeDor.UI.Helper;

  /// <summary>
  /// Registered with Autofac as a single instance, which holds because the factory keeps no fields.
  /// </summary>
  [SingleInstance(As = new[] { typeof(IModelSubResourcePropertiesProviderFactory) })]
  public class ModelSubResourcePropertiesProviderFactory : IModelSubResourcePropertiesProviderFactory
  {
    public IDesignModelSubResourcePropertiesProvider SubResourcePropertiesProvider(IContextualResourceService resourceService, ModelResource modelResource)
    {
      return new ModelSubResourcePropertiesProvider(new ModelResourceModelResourceProvider(modelResource), resourceService);
    }
  }
}
