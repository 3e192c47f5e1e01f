/*
 * Hands out the ModelResource given at construction, with no lookup, returning that same instance
 * on every call.
 */
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
    public class ModelResourceModelResourceProvider : IModelResourceProvider
    {
        private ModelResource resource;

        public ModelResourceModelResourceProvider(ModelResource resource)
        {
            this.resource = resource;
        }

        public IModelResource FindModelResource()
        {
            return resource;
        }
    }
}
