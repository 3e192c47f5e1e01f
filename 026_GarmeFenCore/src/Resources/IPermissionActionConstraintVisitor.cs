/*
 * Visitor over the constraint tree, with one overload for leaves and one for groups; T is
 * covariant.
 */
namespace GarmeFen.Core.Resources
{
	public interface IPermissionActionConstraintVisitor<out T>
	{
		T Visit(IPermissionActionConstraint constraint);
		T Visit(IPermissionActionConstraintGroup constraintGroup);
	}
}
