/*
 * Creates ModelRoleResourceViewState instances for model role resources. It hands each one the
 * four services the factory was constructed with, so every view state made by one factory shares
 * the same connection provider, name resolver, connection factory and model resource provider.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Helper;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    internal class ModelRoleResourceViewStateFactory : IResourceViewStateFactory<ModelRoleResource>
    {
        private readonly IModelCubeConnectionInfoProvider _modelConnectionProvider;
        private readonly CubeRoleNameResolver _cubeRoleNameResolver;
        private readonly ICubeConnectionInfoFactory _cubeConnectionInfoFactory;
        private readonly IGlobalModelResourceProvider _modelResourceProvider;

        public ModelRoleResourceViewStateFactory(
            IModelCubeConnectionInfoProvider modelConnectionProvider, 
            CubeRoleNameResolver cubeRoleNameResolver,
            ICubeConnectionInfoFactory cubeConnectionInfoFactory,
            IGlobalModelResourceProvider modelResourceProvider)
        {
            _modelConnectionProvider = modelConnectionProvider;
            _cubeRoleNameResolver = cubeRoleNameResolver;
            _cubeConnectionInfoFactory = cubeConnectionInfoFactory;
            _modelResourceProvider = modelResourceProvider;
        }

        public IResourceViewState Create(ModelRoleResource resource, ViewStateKey viewStateKey)
        {
            return new ModelRoleResourceViewState(resource, viewStateKey, _modelConnectionProvider, _cubeRoleNameResolver, _cubeConnectionInfoFactory, _modelResourceProvider);
        }

        /// <summary>
        /// The state pocket key is ignored, so a state-pocket request yields the same kind of view
        /// state as Create.
        /// </summary>
        public IResourceViewState CreateForStatePocket(ModelRoleResource resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            return Create(resource, viewStateKey);
        }
    }
}
