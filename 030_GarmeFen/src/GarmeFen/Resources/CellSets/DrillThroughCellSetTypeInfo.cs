/*
 * Drill-through cell set type: a localized name, plus permissions that combine drill-through
 * requirements with design permission on the resource type.
 */
using GarmeFen.Core.Security;
using GarmeFen.Resources;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.CellSets
{
    public class DrillThroughCellSetTypeInfo : CellSetResourceTypeInfo<DrillThroughCellSet>
    {
        public override string LocalizedName => ResourceText.TypeName_DrillThroughCellSet;

        public override PermissionRequirements PermissionRequirements => new CompositePermissionRequirements(new DrillThroughPermissionRequirements(), new ResourceTypePermissionRequirements(ResourceDesignPermissionAction.Design));
    }
}
