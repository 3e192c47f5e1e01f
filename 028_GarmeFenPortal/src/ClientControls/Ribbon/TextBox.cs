/*
 * Ribbon text box item with no state of its own, so both constructors only defer to the base
 * ribbon item.
 */
namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    [System.Serializable]
    public class TextBox : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        /// <summary>
        /// This is marked for JSON serialization, while the sibling ribbon items mark theirs for
        /// XML.
        /// </summary>
        [ForJsonSerializationOnly]
        public TextBox()
        {
        }

        public TextBox(EventHandlerLocation handledOn)
            :
            base(handledOn)
        {
        }
    }
}
