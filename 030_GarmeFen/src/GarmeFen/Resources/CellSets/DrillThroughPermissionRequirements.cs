/*
 * Design requires the base design constraint grouped with the organization audit-read action.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.CellSets
{
    public class DrillThroughPermissionRequirements : PermissionRequirements
    {
        public override IPermissionActionConstraint Design => new PermissionActionConstraintGroup(base.Design, new PermissionActionConstraint(OrganizationPermissionAction.AuditRead));
    }
}
