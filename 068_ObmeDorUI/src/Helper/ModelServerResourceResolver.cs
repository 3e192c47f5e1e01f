/*
 * Finds the model server behind a model resource. An existing server reference is refreshed from
 * persistence first. Its read resource is returned only if the resource still exists; otherwise
 * the result is empty.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(IModelServerResourceResolver) })]
    public class ModelServerResourceResolver : IModelServerResourceResolver
    {
        public Maybe<ModellerResource<IModelServer>> ResolveFor(IModelResourceBase modelResource)
        {
            var resource = modelResource.ModelServerResourceReference.Maybe();
            resource.Do(r => r.RefreshFromPersistence());
            var existingResource = resource.Where(r => r.ResourceExists);
            return existingResource.Select(r => r.ResourceForRead);
        }
    }
}
