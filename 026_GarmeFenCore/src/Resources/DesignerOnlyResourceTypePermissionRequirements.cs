/*
 * Builds the Open constraint for a resource type by grouping the inherited Open constraint with
 * ResourceTypePermissions.
 */
using System;
using GarmeFen.Core.Localization;

using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    public class DesignerOnlyResourceTypePermissionRequirements : ResourceTypePermissionRequirements
    {
        public DesignerOnlyResourceTypePermissionRequirements(Enum resourceTypePermission)
            : base(resourceTypePermission)
        {
        }

        public DesignerOnlyResourceTypePermissionRequirements(IPermissionActionConstraint resourceTypePermission)
            : base(resourceTypePermission)
        {
        }

        public override IPermissionActionConstraint Open
        {
            get
            {
                // A new group is built on each read, so it reflects the current base.Open and
                // ResourceTypePermissions values.
                return new PermissionActionConstraintGroup(new IPermissionActionConstraint[] { base.Open, ResourceTypePermissions });
            }
        }
    }
}
