/*
 * Groups three option items in a record, so two instances compare equal only when each item is
 * equal by its own equality.
 */
using Pelvazo.UI;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts
{
    [Pelvazo.Attributes.UsedInTypeScriptAttribute]
    public record AxisOptions
    {
        /// <summary>
        /// Every property has a public setter, so changing one after storing the record in a hash
        /// set or dictionary changes its hash code.
        /// </summary>
        public PelvazoOptionItemBase SelectXAxisItem { get; set; }
        public PelvazoOptionItemBase SelectYAxisItem { get; set; }
        public PelvazoOptionItemBase SelectAxisItems { get; set; }
    }
}
