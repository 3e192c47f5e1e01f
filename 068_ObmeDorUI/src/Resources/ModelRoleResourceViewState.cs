/*
 * Builds the cube connection used when working with a model role and keeps per-view state for that
 * role. GetConnection looks up the model that owns the role and asks for its cube connection. It
 * then wraps that connection in one of two ways, chosen by RoleSecurityEnabled: with user security
 * turned off, or restricted to the role's name in the cube. Both paths finish by tagging the
 * server connection with the role's id. CubeRoleNameResolver supplies the role name, preferring
 * the name recorded at publish time and sanitizing it through the published model server's cube
 * when one exists.
 */
using GarmeFen.Core.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    internal class ModelRoleResourceViewState : ModellerResourceViewState<ModelRoleResource>, IModelRoleResourceViewState
    {
        #region Fields

        private readonly IModelCubeConnectionInfoProvider _modelConnectionProvider;
        private readonly CubeRoleNameResolver _cubeRoleNameResolver;
        private readonly ICubeConnectionInfoFactory _cubeConnectionInfoFactory;
        private readonly IGlobalModelResourceProvider _modelResourceProvider;
        private readonly ModelRoleResource _roleResource;

        #endregion

        public ModelRoleResourceViewState(ModelRoleResource typedResource, ViewStateKey viewStateKey,
            IModelCubeConnectionInfoProvider modelConnectionProvider,
            CubeRoleNameResolver cubeRoleNameResolver,
            ICubeConnectionInfoFactory cubeConnectionInfoFactory,
            IGlobalModelResourceProvider modelResourceProvider)
            : base(typedResource, viewStateKey)
        {
            _modelConnectionProvider = modelConnectionProvider;
            _cubeRoleNameResolver = cubeRoleNameResolver;
            _cubeConnectionInfoFactory = cubeConnectionInfoFactory;
            _modelResourceProvider = modelResourceProvider;
            _roleResource = typedResource;
            // Each view state creates its own search cache, so cached role-member results are not
            // shared between view states.
            RoleMemberSearchResultCache = new RoleMemberSearchResultCache();
        }

        public IRoleMemberSearchResultCache RoleMemberSearchResultCache { get; }

        #region IModelRoleResourceViewState Members

        /// <summary>
        /// This flag is read on every GetConnection call. It starts false, so a new view state
        /// yields the no-user-security connection until the flag is set.
        /// </summary>
        public bool RoleSecurityEnabled { get; set; }

        #endregion

        #region IModelRoleResourceViewState Implementation
        
        /// <summary>
        /// Every read of this property calls GetConnection again, so the sequence reflects the
        /// current RoleSecurityEnabled value and the current model connection.
        /// </summary>
        public IEnumerable<ICubeConnectionInfo> Connections => GetConnection().Maybe();

        public ICubeConnectionInfo GetConnection()
        {
            var baseConnection = _modelConnectionProvider.GetCubeConnection(_modelResourceProvider.FindModelResource(_roleResource));

            // There is no connection when the model has no cube connection. There is also none for
            // a tabular model while the tabular row-level security switch is off; a
            // multidimensional model is not affected by that switch.
            if (baseConnection == null ||
               (baseConnection.StorageEngine == StorageEngine.Tabular && !ModellerCoreSwitch.TabularRowLevelSecurity.Enabled))
                return null;

            if (!RoleSecurityEnabled)
                return NoUserSecurityConnection(baseConnection);

            var connection = SingleRoleConnection(baseConnection);

            return connection;
        }

        #endregion

        #region Connection to Role
        
        private ICubeConnectionInfo SingleRoleConnection(ICubeConnectionInfo baseConnection)
        {
            // The role-restricted connection takes the cube-side role name. Its server info is
            // then replaced by the id-tagging wrapper, so the role id wrapper sits outside the
            // single-role server info.
            var sr = new SingleRoleConnection(baseConnection, _cubeRoleNameResolver.RoleNameInCube(_roleResource));
            sr.ServerConnectionInfo = ModelRoleServerConnection(sr.ServerConnectionInfo);
            return sr;
        }

        private ICubeConnectionInfo NoUserSecurityConnection(ICubeConnectionInfo baseConnection)
        {
            // The base server info is first wrapped to drop user security and then wrapped with
            // the role id. A fresh connection is built from that, keeping the base database and
            // cube names.
            return _cubeConnectionInfoFactory.CreateCubeConnectionInfo(
                ModelRoleServerConnection(new NoUserSecurityServerConnection(baseConnection.ServerConnectionInfo)),
                baseConnection.DatabaseName,
                baseConnection.CubeName);
        }

        private IServerConnectionInfo ModelRoleServerConnection(IServerConnectionInfo inner)
        {
            // Both GetConnection paths pass through here, so every connection this view state
            // returns carries the role's id as its custom server id.
            return new CustomServerIdConnection(inner, _roleResource.Id);
        }

        #endregion
    }

    // Resolves the role's name as it appears in the cube. Will return the role's original name
    // as defined in UI as a default if no published info exists yet.
    internal class CubeRoleNameResolver
    {
        private readonly IGlobalModelResourceProvider _modelProvider;
        private readonly GlobalModelSubResourcePropertiesProvider _modelSubResources;
        private readonly IConfiguredModelServerFactory _modelServerFactory;

        public CubeRoleNameResolver(IGlobalModelResourceProvider modelProvider, 
            GlobalModelSubResourcePropertiesProvider modelSubResources,
            IConfiguredModelServerFactory modelServerFactory)
        {
            _modelProvider = modelProvider;
            _modelSubResources = modelSubResources;
            _modelServerFactory = modelServerFactory;
        }

        #region Role name in cube

        public string RoleNameInCube(ModelRoleResource role)
        {
            var model = _modelProvider.FindModelResource(role);
            // ResourceForRead may be null when the model has not been published. In that case the
            // private overload returns the name unsanitized.
            var published = model.ModelServerResourceReference.ResourceForRead;

            // The published role is matched by domain id rather than by name. This lets a role
            // that was renamed after publishing still resolve to the name the cube was built with.
            // When no published role matches, the current UI name is used.
            var publishedRole = _modelSubResources.PublishedSubResources(model).Roles.FirstOrDefault(r => RefersToRole(r, role));
            if (publishedRole != null)
                return RoleNameInCube(published, publishedRole.Name.DefaultCultureValue);

            return RoleNameInCube(published, role.Name.DefaultCultureValue);
        }

        private string RoleNameInCube(ModellerResource<IModelServer> modelServerResource, string name)
        {
            // A model server is created from the published resource just to reach its cube's
            // identifier sanitizer, which converts the display name into the role name used in the
            // cube.
            if (modelServerResource != null)
                return _modelServerFactory.Create(modelServerResource).Cube.CubeIdentifiersSanitizer.SanitizeRoleName(name);
            return name;
        }

        private static bool RefersToRole(ResourceProperties publishedRoleProperties, ModelRoleResource role)
        {
            // The published properties' DomainId is compared with the role data id cast to Guid.
            return publishedRoleProperties.ExtendedProperties.OfTypeOrDefault<ModelRoleResourceProperties>().DomainId == (Guid)role.Data.Id;
        }
        #endregion
    }
}
