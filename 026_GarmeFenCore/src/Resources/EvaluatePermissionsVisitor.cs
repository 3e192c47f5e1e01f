/*
 * Decides whether a tree of permission-action constraints is satisfied by the given Permissions.
 * It follows the same recursive And/Or pattern as the license-feature visitor: groups call Accept
 * on each child, which routes back into these Visit overloads.
 */
using System;
using System.Linq;

using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using Pelvazo.Security;

namespace GarmeFen.Core.Resources
{
    public class EvaluatePermissionsVisitor : IPermissionActionConstraintVisitor<bool>
    {
        private readonly Permissions permissions;

        public EvaluatePermissionsVisitor(Permissions permissions)
        {
            this.permissions = permissions;
        }

        public bool Visit(IPermissionActionConstraint constraint)
        {
            // Every listed action must be performable, so a constraint with no actions evaluates
            // to true.
            return constraint.PermissionActions.All(permissions.CanPerform);
        }

        public bool Visit(IPermissionActionConstraintGroup constraintGroup)
        {
            switch (constraintGroup.Operator)
            {
                case LogicalOperator.And:
                    return constraintGroup.Constraints.All(c => c.Accept(this));
                case LogicalOperator.Or:
                    // An empty Or group counts as satisfied, matching the And case where an empty
                    // group is also true.
                    return constraintGroup.Constraints.None() || constraintGroup.Constraints.Any(c => c.Accept(this));
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
