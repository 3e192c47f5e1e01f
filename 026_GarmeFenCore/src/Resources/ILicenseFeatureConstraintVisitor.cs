/*
 * Visitor with one overload per constraint kind, covariant in its result T.
 */
namespace GarmeFen.Core.Resources
{
    public interface ILicenseFeatureConstraintVisitor<out T>
    {
        T Visit(ILicenseFeatureConstraint constraint);
        T Visit(ILicenseFeatureConstraintGroup constraintGroup);
    }
}
