/*
 * Resolves a model role's permissions into concrete lists: dimension permissions, the available
 * measure group ids, and table permissions. Only the dimension method takes extra input, the cube
 * dimensions to resolve against.
 */
using System.Collections.Generic;
using ObmeDor.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity
{
    public interface IModelRoleModelPermissionsResolver
    {
        IReadOnlyList<ICubeDimensionPermission> DimensionPermissions(
            IModelRoleModelPermissions modelRoleModelPermissions,
            IReadOnlyList<CubeDimension> cubeDimensions);

        IReadOnlyList<MeasureGroupId> AvailableMeasureGroupIds(
            IModelRoleModelPermissions modelRoleModelPermissions);

        IReadOnlyList<PelvazoTablePermission> TablePermissions(
            IModelRoleModelPermissions modelRoleModelPermissions);
    }
}
