/*
 * Visitor over role dimension permission filters, with one Visit overload for cube-member filters
 * and one for named-set filters, each returning T.
 */
namespace ObmeDor.SerializationModel
{
    public interface ISRoleDimensionPermissionFilterVisitor<T>
    {
        T Visit(SRoleDimensionPermissionCubeMemberFilter cubeMemberFilter);

        T Visit(SRoleDimensionPermissionNamedSetFilter namedSetFilter);
    }
}
