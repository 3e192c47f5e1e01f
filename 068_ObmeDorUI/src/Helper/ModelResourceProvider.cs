/*
 * Finds the model resource by searching the given resource's ancestors, deferring that search
 * until the first request.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
    public class ModelResourceProvider : IModelResourceProvider
    {
        private readonly Lazy<Maybe<Resources.ModelResource>> _modelResource;

        public ModelResourceProvider(Resource resource, IInsecureResourceService insecureResourceService)
        {
            // Lazy runs the ancestor search at most once and caches the outcome, including a miss.
            this._modelResource = new Lazy<Maybe<Resources.ModelResource>>(() => ResourceHelper.FindResourceInAncestors<Resources.ModelResource>(resource, insecureResourceService));
        }

        public IModelResource FindModelResource()
        {
            // A cached empty result raises ModelResourceNotFoundException on each call without
            // searching again.
            return _modelResource.Value.Or(() => throw new ModelResourceNotFoundException());
        }
    }
}
