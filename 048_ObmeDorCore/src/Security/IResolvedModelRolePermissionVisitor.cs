/*
 * A visitor with one Visit overload per permission kind, each returning a T.
 */
namespace ObmeDor.Core.Security;

public interface IResolvedModelRolePermissionVisitor<out T>
{
    T Visit(DenyAccessCubeDimensionPermission permission);

    T Visit(AllowAccessCubeDimensionPermission permission);

    T Visit(AllowFilteredAccessCubeDimensionPermission permission);
}
