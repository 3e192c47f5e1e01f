/*
 * Composite constraint: child constraints combined by one LogicalOperator, and nestable because it
 * is itself a constraint.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    public interface ILicenseFeatureConstraintGroup : ILicenseFeatureConstraint
    {
        LogicalOperator Operator { get; }
        IEnumerable<ILicenseFeatureConstraint> Constraints { get; }
    }
}
