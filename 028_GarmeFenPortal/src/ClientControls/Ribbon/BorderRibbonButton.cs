namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A ribbon button previewing one border style, drawn BorderWidth pixels wide in the CSS
    /// border style BorderStyle.
    /// </summary>
    [Serializable]
    public class BorderRibbonButton : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public BorderRibbonButton()
        {
        }

        public BorderRibbonButton(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        public int BorderWidth { get; set; }

        public string BorderStyle { get; set; }
    }
}
