/*
 * Gives callers a typed three-way choice over cube dimension permissions. The switch tests the
 * permission's runtime type in the order allow, filtered allow, deny, and returns the result of
 * the matching function.
 */
using System;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security
{
    /// <summary>
    /// Match over 048's three kinds of cube dimension permission (the generator calls it; no file held it).
    /// </summary>
    internal static class CubeDimensionPermissionExtensions
    {
        public static T Match<T>(this ICubeDimensionPermission permission,
            Func<AllowAccessCubeDimensionPermission, T> allow,
            Func<AllowFilteredAccessCubeDimensionPermission, T> allowFiltered,
            Func<DenyAccessCubeDimensionPermission, T> deny)
        {
            switch (permission)
            {
                case AllowAccessCubeDimensionPermission a:
                    return allow(a);
                case AllowFilteredAccessCubeDimensionPermission f:
                    return allowFiltered(f);
                case DenyAccessCubeDimensionPermission d:
                    return deny(d);
                default:
                    // A null permission matches no case and ends up here too. The exception
                    // carries only the parameter name, not the runtime type.
                    throw new ArgumentOutOfRangeException(nameof(permission));
            }
        }
    }
}
