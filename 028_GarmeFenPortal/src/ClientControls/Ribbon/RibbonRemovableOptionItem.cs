/*
 * Ribbon item with a Remove flag, which Update copies from another item of the same type after the
 * base item state has been copied.
 */
namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    [System.Serializable]
    public class RibbonRemovableOptionItem : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public RibbonRemovableOptionItem()
        {
        }

        public RibbonRemovableOptionItem(EventHandlerLocation handledOn)
            :
            base(handledOn)
        {
        }

        public bool Remove { get; set; }

        public override void Update(PelvazoOptionItemBase item)
        {
            // The cast throws InvalidCastException for any other option type, and base.Update runs
            // before Remove is copied.
            RibbonRemovableOptionItem ribbonRemovableOptionItem = (RibbonRemovableOptionItem)item;

            base.Update(ribbonRemovableOptionItem);

            this.Remove = ribbonRemovableOptionItem.Remove;
        }
    }
}
