/*
 * Finds a model resource by id and returns connection info that pairs its model server id with the
 * database name from its data. It returns null when that isn't possible.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(IModelCubeConnectionResolver) })]
    public class ModelCubeConnectionResolver : IModelCubeConnectionResolver
    {
        private readonly IUserResourceService _resourceService;

        public ModelCubeConnectionResolver(IUserResourceService resourceService)
        {
            this._resourceService = resourceService;
        }

        public ModelCubeConnectionInfo ResolveModelCube(Guid modelResourceId)
        {
            var modelResource = _resourceService.GetResourceForRead(modelResourceId) as ModelResource;
            if (modelResource == null || modelResource.ModelServerId == null)
            {
                return null;
            }
            return new ModelCubeConnectionInfo(modelResource.ModelServerId.Value, modelResource.Data.DatabaseName);
        }    
    }
}
