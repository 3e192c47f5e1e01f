/*
 * Describes the resource type of CalculatedMemberCellSet cell sets, giving it an empty localized
 * name and marking it as not visible.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers
{
    public class CalculatedMemberCellSetTypeInfo : CellSetResourceTypeInfo<CalculatedMemberCellSet>
    {
        public override string LocalizedName
        {
            get { return string.Empty; }
        }

        public override bool IsVisible { get { return false; } }
    }
}
