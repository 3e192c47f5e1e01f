/*
 * Builds the security settings for one model by turning each enabled role into a resolved role.
 * CreateSecurity loads the roles and, when any exist, the cube dimensions once, then resolves all
 * enabled roles concurrently through ResolveRole. ResolveRole picks the role's modules, asks the
 * permissions resolver for dimension, measure group and table permissions, and gets users from
 * ResolveRoleUsers. ResolveRoleUsers runs ResolveMember for each member, which looks up the
 * member's security provider by its provider id and turns what that provider returns into role
 * users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity
{
    public class ModelSecurityFactory : IModelSecurityFactory
    {
        private readonly Resources.IModelResource _modelResource;
        private readonly IReadOnlyModel _model;
        private readonly IModelSecurityProviders _securityProviders;
        private readonly IModelRoleModelPermissionsResolver _modelRoleModelPermissionsResolver;
        private readonly ICubeDimensionsProvider _cubeDimensionsProvider;
        private readonly IModelRolesProvider _modelRolesProvider;

        public ModelSecurityFactory(Resources.IModelResource modelResource, IReadOnlyModel model, IModelSecurityProviders securityProviders, IModelRoleModelPermissionsResolver modelRoleModelPermissionsResolver, ICubeDimensionsProvider cubeDimensionsProvider, IModelRolesProvider modelRolesProvider)
        {
            _modelResource = modelResource;
            _model = model;
            _securityProviders = securityProviders;
            _modelRoleModelPermissionsResolver = modelRoleModelPermissionsResolver;
            _cubeDimensionsProvider = cubeDimensionsProvider;
            _modelRolesProvider = modelRolesProvider;
        }

        /// <summary>
        /// When None reports no roles, an empty security is returned and cube dimensions are never
        /// fetched. If roles exist but all are disabled, dimensions are still fetched and the
        /// result is also empty. Task.WhenAll keeps the order of the enabled roles, and a role
        /// whose resolution throws faults the whole call.
        /// </summary>
        public async Task<ObmeDor.Core.Security.ModelSecurity> CreateSecurity(CancellationToken cancellationToken)
        {
            var modelRoles = _modelRolesProvider.ModelRoles();

            if (modelRoles.None())
                return new ObmeDor.Core.Security.ModelSecurity(Array.Empty<ResolvedModelRole>());

            // Fetched once and shared by the dimension permission lookup of every role.
            var cubeDimensions = _cubeDimensionsProvider.CubeDimensions(_model);

            return new ObmeDor.Core.Security.ModelSecurity((await Task.WhenAll(modelRoles.Where(r => r.IsEnabled).Select(modelRole => ResolveRole(modelRole, cubeDimensions, cancellationToken)).ToArray()).ConfigureAwait(false)).ToArray());
        }

        private async Task<ResolvedModelRole> ResolveRole(IModelRole modelRole, IReadOnlyList<ObmeDor.CubeModel.CubeDimension> cubeDimensions, CancellationToken cancellationToken)
        {
            // With schema AllAccess the role gets every module of the model resource; otherwise it
            // gets only the modules listed in its schema permissions.
            var modules = (modelRole.Permissions.SchemaPermissions.AllAccess ? _modelResource.Modules.Select(m => new ModuleName(m.Name)).ToArray() : modelRole.Permissions.SchemaPermissions.Modules);
            var roleUsers = await ResolveRoleUsers(modelRole, cancellationToken).ConfigureAwait(false);

            return new ResolvedModelRole(modelRole.Id,
                    modelRole.Name,
                    modelRole.AllMemberAccess,
                    roleUsers,
                    modules,
                    _modelRoleModelPermissionsResolver.DimensionPermissions(modelRole.Permissions, cubeDimensions),
                    _modelRoleModelPermissionsResolver.AvailableMeasureGroupIds(modelRole.Permissions),
                    _modelRoleModelPermissionsResolver.TablePermissions(modelRole.Permissions)
                );
        }

        private async Task<IReadOnlyList<RoleUser>> ResolveRoleUsers(IModelRole modelRole, CancellationToken cancellationToken)
        {
            // A role with AllMemberAccess gets an empty user list and no provider is queried.
            // Otherwise members resolve concurrently and duplicates across members are merged by
            // user name, ignoring case. For example, "jdoe" from a group member and "JDOE" from a
            // user member end up as one entry, the one from the earlier member.
            var members = modelRole.AllMemberAccess ?
                Array.Empty<RoleUser>()
                :
                (await Task.WhenAll(modelRole.Members.Select(
                    async modelRoleMember =>
                        await ResolveMember(modelRoleMember, cancellationToken).ConfigureAwait(false))).ConfigureAwait(false)).SelectMany(users => users).DistinctBy(user => user.UserName, StringComparer.OrdinalIgnoreCase)
                    .ToArray();

            return members;
        }

        private async Task<IEnumerable<RoleUser>> ResolveMember(ModelRoleMember modelRoleMember, CancellationToken cancellationToken)
        {
            // When GetSecurityProvider returns null, the member contributes no users instead of
            // raising an error.
            var provider = _securityProviders.GetSecurityProvider(modelRoleMember.Provider);

            var result = provider switch
            {
                null => Maybe.None<IReadOnlyList<IMemberUserResolutionResult>>(),
                _ => await provider.ResolveUsers(modelRoleMember.Name, modelRoleMember.MemberType, cancellationToken).ConfigureAwait(false)
            };

            // Each result is resolved, and Values keeps only those that produced a user, so
            // unresolved entries are dropped from the role.
            return result.Or(Array.Empty<IMemberUserResolutionResult>()).Select(r => r.Resolve()).Values().Select(r => new RoleUser(r.Sid, r.UserName, r.Email));
        }
    }
}
