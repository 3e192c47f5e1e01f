namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A ribbon button with its own action and an arrow opening a menu of further actions
    /// (Items). AutoUpdateText shows the last chosen item's text on the button.
    /// </summary>
    [Serializable]
    public class SplitButton : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public SplitButton()
        {
        }

        public SplitButton(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        public bool AutoUpdateText { get; set; }
    }
}
