/*
 * Turns a permission-action constraint tree into the license features it requires, keeping the
 * tree's shape. A leaf maps each action through Permissions.RequiredLicensedFeatures into one
 * feature constraint. A group keeps its operator and visits each member recursively, dropping
 * members that need no features.
 */
using System.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    public class RequiredLicenseFeaturesVisitor :
        IPermissionActionConstraintVisitor<ILicenseFeatureConstraint>
    {
        public ILicenseFeatureConstraint Visit(IPermissionActionConstraint constraint)
        {
            var result = new LicenseFeatureConstraint(
                constraint.PermissionActions.SelectMany(Permissions.RequiredLicensedFeatures)
            );
            return result;
        }

        public ILicenseFeatureConstraint Visit(IPermissionActionConstraintGroup constraintGroup)
        {
            return new LicenseFeatureConstraintGroup(
                constraintGroup.Operator,
                constraintGroup.Constraints
                    .Select(c => c.Accept(this))
                    .Where(c => c.LicenseFeatures.Any())
            );
        }
    }
}
