/*
 * Extends PermissionRequirements with one resource-type permission constraint. That constraint is
 * grouped with the base design permissions, and the license features it needs are added to the
 * base's required features.
 */
using System;

using GarmeFen.Core.Licensing;

using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    public class ResourceTypePermissionRequirements : PermissionRequirements
    {
        protected IPermissionActionConstraint ResourceTypePermissions { get; }

        public ResourceTypePermissionRequirements(IPermissionActionConstraint resourceTypePermission)
        {
            ResourceTypePermissions = resourceTypePermission;
        }

        /// <summary>
        /// Wraps the enum value in a single PermissionActionConstraint and delegates to the other
        /// constructor.
        /// </summary>
        public ResourceTypePermissionRequirements(Enum resourceTypePermission) : this(new PermissionActionConstraint(resourceTypePermission))
        {
        }

        /// <summary>
        /// Each read builds a new group pairing the base design constraint with the resource-type
        /// constraint.
        /// </summary>
        public override IPermissionActionConstraint Design => new PermissionActionConstraintGroup(base.Design,
            ResourceTypePermissions);

        /// <summary>
        /// Joins with And, so both the base license features and those the visitor derives from the
        /// resource-type constraint are required.
        /// </summary>
        public override ILicenseFeatureConstraint RequiredLicensedFeatures =>
            new LicenseFeatureConstraintGroup(LogicalOperator.And, base.RequiredLicensedFeatures,
                ResourceTypePermissions.Accept(new RequiredLicenseFeaturesVisitor()));
    }
}
