/*
 * Describes which permission each operation on a resource needs, plus the licensed features
 * required, for subclasses to override per resource type. Every getter builds a new constraint
 * each time it is read. Open and Use both need View, Design gets a constraint built with no
 * action, and Import combines the organization ImportExport action with ManageResources.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    public class PermissionRequirements
    {
        public virtual IPermissionActionConstraint Design => new PermissionActionConstraint();

        public virtual IPermissionActionConstraint ManageResources => new PermissionActionConstraint(ResourcePermissionAction.ManageResources);

        public virtual IPermissionActionConstraint Open => new PermissionActionConstraint(ResourcePermissionAction.View);

        public virtual IPermissionActionConstraint Use => new PermissionActionConstraint(ResourcePermissionAction.View);

        public virtual IPermissionActionConstraint Distribute => new PermissionActionConstraint(OrganizationPermissionAction.Distribute);

        public virtual IPermissionActionConstraint ManageSecurity => new PermissionActionConstraint(ResourcePermissionAction.ManageSecurity);

        public virtual IPermissionActionConstraint Import => new PermissionActionConstraint(OrganizationPermissionAction.ImportExport, ResourcePermissionAction.ManageResources);

        public virtual ILicenseFeatureConstraint RequiredLicensedFeatures => new LicenseFeatureConstraint();
    }
}
