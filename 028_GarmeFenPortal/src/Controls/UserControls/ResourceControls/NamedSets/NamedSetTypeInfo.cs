/*
 * Type info for NamedSetCellSet that hides it, with an empty localized name.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets
{
    public class NamedSetTypeInfo : CellSetResourceTypeInfo<NamedSetCellSet>
    {
        public override string LocalizedName => string.Empty;

        public override bool IsVisible => false;
    }
}
