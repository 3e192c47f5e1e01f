using System;
using Pelvazo.Attributes;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// A ribbon button that stays pressed while Checked is set (bold, gridlines, show
    /// data...); clicking it flips the state.
    /// </summary>
    [Serializable]
    public class ToggleRibbonButton : RibbonItem
    {
        [ForXmlSerializationOnly]
        public ToggleRibbonButton()
        {
        }

        public ToggleRibbonButton(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }
    }
}
