/*
 * Dispatches on the kind of a dimension-permission filter, which is either a cube-member filter or
 * a named-set filter. Match passes the concrete filter to one of two functions and returns that
 * function's value. Switch calls one of two actions instead. Both use the same ordered type tests
 * and the same default branch.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security
{
    public static class ModelRoleDimensionPermissionFilterExtensions
    {
        public static T Match<T>(this IModelRoleDimensionPermissionFilter filter,
                                 [InstantHandle] Func<ModelRoleDimensionPermissionCubeMemberFilter, T> cubeMember,
                                 [InstantHandle] Func<ModelRoleDimensionPermissionNamedSetFilter, T> namedSet)
        {
            switch (filter)
            {
                case ModelRoleDimensionPermissionCubeMemberFilter cubeMemberFilter:
                    return cubeMember(cubeMemberFilter);
                case ModelRoleDimensionPermissionNamedSetFilter namedSetFilter:
                    return namedSet(namedSetFilter);
                // A null filter or any other IModelRoleDimensionPermissionFilter implementation
                // lands here and throws, so a new filter kind needs its own case in both Match and
                // Switch.
                default:
                    throw new ArgumentOutOfRangeException(nameof(filter));
            }
        }

        public static void Switch(this IModelRoleDimensionPermissionFilter filter,
                                  [InstantHandle] Action<ModelRoleDimensionPermissionCubeMemberFilter> cubeMember,
                                  [InstantHandle] Action<ModelRoleDimensionPermissionNamedSetFilter> namedSet)
        {
            switch (filter)
            {
                case ModelRoleDimensionPermissionCubeMemberFilter cubeMemberFilter:
                    cubeMember(cubeMemberFilter);
                    break;
                case ModelRoleDimensionPermissionNamedSetFilter namedSetFilter:
                    namedSet(namedSetFilter);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(filter));
            }
        }
    }
}
